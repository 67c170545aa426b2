using System;
using System.Collections.Generic;

/// <summary>
/// What the client keeps between runs (PlayerPrefs, through BinaryUtil): the encoded
/// FriendCachingInfo of each friend by UID, and of each NPC by its number.
/// </summary>
[Serializable]
public class ClientCashingData
{
	public Dictionary<string, byte[]> FriendsInfoDict;
	public Dictionary<int, byte[]> NPCDataDict;

	public ClientCashingData()
	{
		FriendsInfoDict = new Dictionary<string, byte[]>();
		NPCDataDict = new Dictionary<int, byte[]>();
	}
}
