/// <summary>
/// The account this device logs in with.
/// </summary>
public class UserProperty
{
	public string userID;
	public string userPW;
	public string userUID;
}
