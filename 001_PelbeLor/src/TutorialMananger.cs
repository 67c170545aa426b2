using System;
using UnityEngine;
using PelbeLor.Library;

/// <summary>
/// Shows the tutorials of the main scene and the game scene over the scene's camera.
/// </summary>
public class TutorialMananger : TMonoSingleton<TutorialMananger>
{
	private Camera m_tutorialCamera;
	private bool m_isShowingTutorial = false;

	/// <summary>
	/// True while a tutorial is on screen (it may need the buttons under it).
	/// </summary>
	public bool IsShowingTutorial { get { return m_isShowingTutorial; } }

	/// <summary>
	/// Takes the camera of the scene that has just loaded; tutorials are placed in its view.
	/// </summary>
	public void InitTutorialCamera()
	{
		m_tutorialCamera = Camera.main;
	}

	/// <summary>
	/// True when a tutorial not yet shown belongs to this stage at this moment.
	/// </summary>
	public bool CheckTutorial(int stageNum, Tutorial.CheckType checkType)
	{
		throw new NotImplementedException("#6");
	}

	/// <summary>
	/// Shows the tutorial that CheckTutorial found.
	/// </summary>
	public void ShowTutorial(bool isBeforeStagePopup = true)
	{
		throw new NotImplementedException("#6");
	}
}
