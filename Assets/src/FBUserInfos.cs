using UnityEngine;

/// <summary>
/// A Facebook user as the friend lists keep it: id, name and profile picture. A struct, so a
/// failed look-up gives empty members.
/// </summary>
public struct FBUserInfos
{
	public string UserFbID;
	public string UserName;
	public Texture2D texture;
}
