/*
 * Contract for objects whose speed can be raised or lowered on request.
 */
using UnityEngine;

public interface IMovableObject
{
	void increaseSpeed ();

	void decreaseSpeed ();
}
