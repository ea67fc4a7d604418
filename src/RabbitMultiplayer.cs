/*
 * Registers a networked rabbit's sprite with the shared sprite manager on every peer. The owning
 * instance sends the RefreshSprite RPC once after Start or ResetFirstTime, and each receiver adds
 * the sprite only if it is not yet managed.
 */
using UnityEngine;


public class RabbitMultiplayer : MonoBehaviour
{
private NetworkView _networkView;
	private PackedSprite _packedSprite;
	private UnityReferences _unityReferences;
	private bool _isFirstTime = true;
	
	void Start()
	{
		_networkView = GetComponent<NetworkView>();
		_packedSprite = GetComponent<PackedSprite>();
		_unityReferences = GameObject.Find("UnityReferences").GetComponent<UnityReferences>();
	}
	
	void Update()
	{
		if(_networkView.isMine && _isFirstTime)
		{
			_isFirstTime = false;
			_networkView.RPC("RefreshSprite", RPCMode.All);
		}
	}
	
	public void ResetFirstTime()
	{
		_isFirstTime = true;
	}
	
	[RPC]
	public void RefreshSprite()
	{
		if(!_packedSprite.managed)
		{
			// Makes the local rabbit send its announcement again.
			_unityReferences.rabbit.GetComponent<RabbitMultiplayer>().ResetFirstTime();
		
			_packedSprite.managed = true;
			_packedSprite.manager = _unityReferences.spriteManager;
			_unityReferences.spriteManager.AddSprite(_packedSprite);
		}
	}
}
