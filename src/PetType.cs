/*
 * Pet kinds, each with an explicit integer value starting at 0.
 */
using UnityEngine;

public enum PetType
{
	Rabbit=0,
	Cat=1,
	Dog=2,
	Bear=3
	
}
