namespace BPProtocol
{
	/// <summary>
	/// A combine table's id; the client casts table ints to it, so it has no named members and its
	/// number goes on the wire as it is.
	/// </summary>
	public enum CharacterCombineType
	{
	}
}
