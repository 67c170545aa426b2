// Stands in for the NativeShare plug-in (a component on the scene object "NativeShare"): the
// share sheet is not shown; what was shared is recorded.
using System.Collections.Generic;
using UnityEngine;

public class NativeShare : MonoBehaviour
{
	public static readonly List<string> Shared = new List<string>();

	public void Share(string body, string filePath, string url, string subject)
	{
		Shared.Add(subject + ": " + body + " " + url);
		Debug.Log("[NativeShare] " + subject + ": " + body);
	}
}
