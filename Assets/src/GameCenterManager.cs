using System;
using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// The platform's game services (Game Center, Google Play Games) through Unity's Social API.
/// </summary>
public class GameCenterManager : TMonoSingleton<GameCenterManager>
{
	public override void Initialize()
	{
	}

	public override void Destroy()
	{
	}

	/// <summary>
	/// Reports an achievement's progress in percent; callback tells whether it was taken.
	/// </summary>
	public void ReportAchievement(string achievementID, double percent, Action<bool> callback)
	{
		Social.ReportProgress(achievementID, percent, callback);
	}
}
