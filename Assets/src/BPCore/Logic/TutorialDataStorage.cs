/*
 * Holds tutorials as a list in table order, each built by Tutorial.LoadFromPlist from its parsed
 * integer id and its dict.
 */
using System.Collections.Generic;

using BPCore.Data;

namespace BPCore.Logic
{
	//! The main scene's tutorials, in table order (keys are decimal tutorial ids).
	public class TutorialDataStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "TutorialData";

		private List<Tutorial> m_tutorialList;

		public TutorialDataStorage(string path, bool useLocalData = false)
		{
			setDataType(useLocalData);
			if (m_useLocalData) {
				Load(path + m_kPlistFileName);
			} else {
				Load(m_kPlistFileName);
			}
		}

		public List<Tutorial> TutorialList { get { return m_tutorialList; } }

		public override void Load(PList plist)
		{
			m_tutorialList = new List<Tutorial>();
			foreach (KeyValuePair<string, object> keyValue in plist) {
				// Unlike the dictionary tables, the list accepts a repeated id without error; a
				// non-numeric key still makes int.Parse throw.
				m_tutorialList.Add(Tutorial.LoadFromPlist(int.Parse(keyValue.Key), (PList)keyValue.Value));
			}
		}
	}
}
