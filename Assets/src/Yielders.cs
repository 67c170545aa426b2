using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared yield instructions, so coroutines do not allocate a new one for every wait.
/// </summary>
public static class Yielders
{
	private static readonly Dictionary<float, WaitForSeconds> m_waitForSeconds = new Dictionary<float, WaitForSeconds>();

	public static readonly WaitForEndOfFrame EndOfFrame = new WaitForEndOfFrame();

	public static WaitForSeconds WaitForSeconds(float seconds)
	{
		WaitForSeconds wait;
		if (!m_waitForSeconds.TryGetValue(seconds, out wait))
		{
			wait = new WaitForSeconds(seconds);
			m_waitForSeconds.Add(seconds, wait);
		}
		return wait;
	}
}
