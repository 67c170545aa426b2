/*
 * Posts a single form field through Unity's WWW and reports either the response text or an error
 * to the callbacks in the NetworkJob base. A timeout counted across frames stops the wait, and the
 * request object is disposed in every case.
 */
using UnityEngine;
using System.Collections;
using System;

using BPProtocol;

public class WWWPostJob<T, U> : NetworkJob<T, U> where T : IEncodable, IClientToServerPacket where U : class, IPacket, new()
{
	/// <summary>
	/// When this constructor is used directly, it defaults to a 10-second timeout with
	/// isDirectProcess false.
	/// </summary>
	public WWWPostJob (string url, T requestPacket, Action<U> OnSuccessed, Action<string> OnFailed, bool isDirectProcess = false, float timeOut = 10.0f)
		: base (url,requestPacket,OnSuccessed,OnFailed, isDirectProcess, timeOut)
	{
	}
	
	protected override IEnumerator post (string url, string dataFields, string postData, float timeOut)
	{
		WWWForm form = new WWWForm();
		// The whole payload is sent as one form field named by dataFields.
		form.AddField(dataFields, postData);

		WWW www = new WWW(url, form);
		
		float timer = 0f;
		bool isTimeout = false;
		while (!www.isDone)
		{
			// The check runs before each increment, so the loop ends on the first frame after the
			// timer passes timeOut.
			if (timer > timeOut)
			{
				isTimeout = true;
				break;
			}

			// At timeScale 1 or above, Clamp returns timeScale, so the timer adds unscaled time.
			// Below 1, Clamp returns 1, so the timer adds scaled time: at 0.5 a 30-second timeout
			// takes 60 real seconds, and at 0 it never advances.
			timer += Time.deltaTime / Mathf.Clamp(Time.timeScale, 1f, Time.timeScale);
			yield return null;
		}

		// A timeout reports failure; the Dispose below aborts the request.
		if (isTimeout)
			onPostFailed("timeout");
		else
		{
			// A null or empty error string counts as success.
			if (string.IsNullOrEmpty(www.error))
				onPostSuccessed(www.text);
			else
				onPostFailed(www.error);
		}

		// Reached on every path, including timeout, so the WWW object is always disposed.
		www.Dispose();
	}
}
