/*
 * Parses an Apple XML property list into nested values: dicts become PList, arrays become
 * List<object>, and leaf elements become string, int, float or bool. The public constructor loads
 * the whole document and steps from a plist wrapper to its first child element, which must be a
 * dict. readDict then pairs each key with the element after it and calls readValue. readValue
 * recurses through the private constructor for nested dicts and through itself for arrays.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace BPCore.Data
{
	//! Apple XML property list, read as a dictionary: dict -> PList, array -> List<object>,
	//! string and date -> string, integer -> int, real -> float, true/false -> bool.
	public class PList : IEnumerable<KeyValuePair<string, object>>
	{
		/// <summary>
		/// Every pair in document order, duplicates included; enumeration walks this list, so
		/// callers see entries in file order.
		/// </summary>
		private readonly List<KeyValuePair<string, object>> m_entries = new List<KeyValuePair<string, object>>();
		/// <summary>
		/// Lookup table for the indexer; a key that appears twice keeps its last value here, while
		/// m_entries holds both.
		/// </summary>
		private readonly Dictionary<string, object> m_dict = new Dictionary<string, object>();

		// Reads the root <dict> of a plist document.
		public PList(XmlReader reader)
		{
			XmlDocument document = new XmlDocument();
			document.Load(reader);
			XmlElement root = document.DocumentElement;
			// Without a plist wrapper, the root element must itself be the dict; a wrapper with no
			// child elements leaves root as plist and fails the check below.
			if (root.Name == "plist") {
				foreach (XmlNode child in root.ChildNodes) {
					if (child is XmlElement) {
						root = (XmlElement)child;
						break;
					}
				}
			}
			if (root.Name != "dict") {
				throw new XmlException("plist root is not a dict: " + root.Name);
			}
			readDict(root);
		}

		private PList(XmlElement dict)
		{
			readDict(dict);
		}

		// A missing key throws KeyNotFoundException.
		public object this[string key] { get { return m_dict[key]; } }

		public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
		{
			return m_entries.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		// Keys and values alternate: <key>name</key><value/>.
		private void readDict(XmlElement dict)
		{
			string key = null;
			foreach (XmlNode node in dict.ChildNodes) {
				XmlElement element = node as XmlElement;
				if (element == null) {
					continue;
				}
				// A key followed by another key replaces the pending one, and a key with no value
				// after it is dropped.
				if (element.Name == "key") {
					key = element.InnerText;
					continue;
				}
				if (key == null) {
					throw new XmlException("plist dict value without key: " + element.Name);
				}
				object value = readValue(element);
				m_entries.Add(new KeyValuePair<string, object>(key, value));
				m_dict[key] = value;
				key = null;
			}
		}

		private static object readValue(XmlElement element)
		{
			switch (element.Name) {
			case "dict":
				return new PList(element);
			case "array":
				List<object> list = new List<object>();
				foreach (XmlNode node in element.ChildNodes) {
					if (node is XmlElement) {
						list.Add(readValue((XmlElement)node));
					}
				}
				return list;
			case "integer":
				// Text outside the int range makes int.Parse throw OverflowException.
				return int.Parse(element.InnerText.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
			case "real":
				return float.Parse(element.InnerText.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
			case "true":
				return true;
			case "false":
				return false;
			case "string":
			case "date":
				return element.InnerText;
			default:
				throw new XmlException("unsupported plist element: " + element.Name);
			}
		}
	}
}
