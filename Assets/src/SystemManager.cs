using System;
using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// Device-level facts and events: whether the device is short of memory, and the pause and
/// resume of the application, handed on to whoever registered for it.
/// </summary>
public class SystemManager : TMonoSingleton<SystemManager>
{
	/// <summary>
	/// Devices with less memory than this (in MB) keep fewer map pieces loaded.
	/// </summary>
	private const int m_kLowMemorySize = 1024;

	private Action<bool> m_onApplicationPause;

	public bool IsLowMemoryDevice
	{
		get { return SystemInfo.systemMemorySize < m_kLowMemorySize; }
	}

	public void SetOnApplicationPauseCallback(Action<bool> callback)
	{
		m_onApplicationPause += callback;
	}

	private void OnApplicationPause(bool pause)
	{
		if (m_onApplicationPause != null)
		{
			m_onApplicationPause(pause);
		}
	}
}
