/*
 * Reads a collection record from a plist dict: its ID, and the characterList array copied into a
 * List<int>.
 */
using System.Collections.Generic;

using BPCore.Data;

namespace BPCore.Logic
{
	//! A set of characters that completes a collection.
	public class CharacterCollectionData
	{
		public int ID { get; set; }
		public List<int> characterList { get; set; }

		public static CharacterCollectionData LoadFromPlist(PList plist)
		{
			CharacterCollectionData data = new CharacterCollectionData();
			data.ID = (int)plist["ID"];
			data.characterList = new List<int>();
			foreach (object value in (List<object>)plist["characterList"]) {
				// An array element that is not an integer fails this unboxing cast.
				data.characterList.Add((int)value);
			}
			return data;
		}
	}
}
