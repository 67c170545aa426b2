/*
 * Holds two integer lists, CharacterList and CompletedCollectionList, with no logic of its own.
 */
using System.Collections.Generic;

namespace BPProtocol
{
	public class CharacterCollectionInfo
	{
		public List<int> CharacterList { get; set; }
		public List<int> CompletedCollectionList { get; set; }
	}
}
