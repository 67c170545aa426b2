using UnityEngine;
using TMPro;
using PelbeLor.Library;

/// <summary>
/// Shows the tutorials of the main scene and the game scene over the scene's camera.
/// </summary>
public class TutorialMananger : TMonoSingleton<TutorialMananger>
{
	private const string m_kTutorialPrefabPath = "Prefabs/Tutorial/Tutorial";
	/// <summary>
	/// PlayerPrefs key of a tutorial that has been shown, by its id.
	/// </summary>
	private const string m_kShownKey = "Tutorial{0}";

	private Camera m_tutorialCamera;
	private Tutorial m_tutorial;
	private GameObject m_tutorialGo;
	private bool m_isBeforeStagePopup;

	/// <summary>
	/// True while a tutorial is on screen (it may need the buttons under it); it goes with its
	/// scene.
	/// </summary>
	public bool IsShowingTutorial { get { return m_tutorialGo != null; } }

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
		m_tutorial = LogicDataManager.Instance.TutorialDataStorage.TutorialList.Find(x => x.stageNum == stageNum && x.checkType == checkType
			&& PlayerPrefs.GetInt(string.Format(m_kShownKey, x.ID), 0) == 0);
		return m_tutorial != null;
	}

	/// <summary>
	/// Shows the tutorial that CheckTutorial found, once: its message in the camera's view.
	/// </summary>
	public void ShowTutorial(bool isBeforeStagePopup = true)
	{
		PlayerPrefs.SetInt(string.Format(m_kShownKey, m_tutorial.ID), 1);
		PlayerPrefs.Save();

		if (m_tutorialCamera == null)
		{
			InitTutorialCamera();
		}
		m_isBeforeStagePopup = isBeforeStagePopup;
		m_tutorialGo = Instantiate(TMonoSingleton<ResourceManager>.Instance.Load<GameObject>(m_kTutorialPrefabPath));
		m_tutorialGo.transform.SetParent(m_tutorialCamera.transform, false);
		string message = LogicDataManager.Instance.StringBagStorage.GetString(m_tutorial.message);
		m_tutorialGo.transform.Find("Text").GetComponent<TextMeshPro>().text = message;
		Debug.Log("Tutorial: " + message);
	}

	/// <summary>
	/// The tap on the tutorial closes it; one shown before the stage popup passes the tap on to
	/// the stage it points at.
	/// </summary>
	public void OnClickTutorial()
	{
		if (!IsShowingTutorial)
		{
			return;
		}
		Destroy(m_tutorialGo);
		m_tutorialGo = null;
		if (m_isBeforeStagePopup && StageMapManager.Instance != null)
		{
			StageMapManager.Instance.TutorialObjectClick();
		}
	}
}
