using System;
using System.Collections;
using System.Collections.Generic;
using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// Changes the game's scenes: it loads the Unity scene of a SceneType, drops the resources the
/// next scene does not use, and opens the scene's screen through UIManager.
/// </summary>
public class SceneManager : TMonoSingleton<SceneManager>
{
	private const float m_kFadeTime = 0.3f;

	/// <summary>
	/// The screen each scene opens once it has loaded.
	/// </summary>
	private static readonly Dictionary<SceneType, UIType> m_sceneUITypes = new Dictionary<SceneType, UIType>()
	{
		{ SceneType.kLogin, UIType.kLoginBase },
		{ SceneType.kMain, UIType.kMainState },
		{ SceneType.kGame, UIType.kGame },
		{ SceneType.kEventStage, UIType.kEventStage },
		{ SceneType.kWeelkyRank, UIType.kRank },
	};

	private SceneType m_currentScene = SceneType.kLogo;
	private SceneType m_preScene = SceneType.kLogo;

	public SceneType CurrentScene
	{
		get { return m_currentScene; }
	}

	public SceneType PreScene
	{
		get { return m_preScene; }
	}

	public override void Initialize()
	{
	}

	public override void Destroy()
	{
	}

	public void SetCurrentScene(SceneType scene)
	{
		m_preScene = m_currentScene;
		m_currentScene = scene;
	}

	/// <summary>
	/// The Unity scene of a SceneType: kLogin is "LoginScene".
	/// </summary>
	public static string GetSceneName(SceneType scene)
	{
		return scene.ToString().Substring(1) + "Scene";
	}

	/// <summary>
	/// Loads the scene (in the background when isAsync) and opens its screen; onLoaded runs
	/// after that. While it changes, the loading cover is up unless showLoading is false (the
	/// caller has put it up already); the new scene's UI root starts without it.
	/// </summary>
	public void ChangeScene(SceneType scene, Action onLoaded = null, bool isAsync = false, SceneTransitionAnimationType transition = SceneTransitionAnimationType.kNone, bool showLoading = true)
	{
		// The character and user home scenes are not in this build: the current scene stays.
		if (!m_sceneUITypes.ContainsKey(scene))
		{
			Debug.LogWarning("SceneManager: no " + GetSceneName(scene) + " in this build");
			return;
		}
		StartCoroutine(changeScene(scene, onLoaded, isAsync, transition, showLoading));
	}

	private IEnumerator changeScene(SceneType scene, Action onLoaded, bool isAsync, SceneTransitionAnimationType transition, bool showLoading)
	{
		UIManager uiManager = TMonoSingleton<UIManager>.Instance;
		if (showLoading)
		{
			uiManager.OnLoadingActive(true);
		}
		uiManager.TouchDisable();

		if (transition == SceneTransitionAnimationType.kFadeInOut)
		{
			yield return Yielders.WaitForSeconds(m_kFadeTime);
		}

		TMonoSingleton<ResourceManager>.Instance.ChangeSceneClearResources(scene);
		if (isAsync)
		{
			yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(GetSceneName(scene));
		}
		else
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene(GetSceneName(scene));
			yield return null;
		}

		SetCurrentScene(scene);
		uiManager.InitUI();

		// The game scene plays StageManager's current stage with the user's character; its goals
		// show a second after the screen.
		if (scene == SceneType.kGame)
		{
			TMonoSingleton<GameManager>.Instance.LoadStartStage();
			TMonoSingleton<GameManager>.Instance.SetCharacter(TMonoSingleton<SpriteManager>.Instance.GetCharacterPrefab(ClientDataManager.Instance.CurrentCharacter.m_id));
			uiManager.Open(UIType.kStartGoalPopUp, 1.0f);
		}

		// The login scene makes the managers its screen and the login use before the screen
		// opens, and logs in once it is open.
		if (scene == SceneType.kLogin)
		{
			TMonoSingleton<LoginManager>.Create();
		}

		// The main screen shows the event running by server time, and on its first visit loads the
		// server's notice banners, which the world map shows once it has loaded.
		if (scene == SceneType.kMain)
		{
			TMonoSingleton<EventStageManager>.Instance.UpdateCurrentEventStageNewData();
			if (TMonoSingleton<EventPopupManager>.Instance == null)
			{
				yield return StartCoroutine(TMonoSingleton<EventPopupManager>.Create().LoadEventPopupData());
			}
		}

		UIType uiType;
		if (m_sceneUITypes.TryGetValue(scene, out uiType))
		{
			uiManager.Open(uiType);
		}

		if (scene == SceneType.kLogin)
		{
			TMonoSingleton<LoginManager>.Instance.StartLogin();
		}

		// The main scene's world map. Its manager outlives the scene, so a later main scene hands
		// it that scene's map objects again; the map's popups follow once the scene shows.
		if (scene == SceneType.kMain)
		{
			if (StageMapManager.Instance == null)
			{
				TMonoSingleton<StageMapManager>.Create();
			}
			else
			{
				StageMapManager.Instance.Initialize();
			}
			yield return StartCoroutine(StageMapManager.Instance.LoadStageMap());
		}

		if (transition == SceneTransitionAnimationType.kFadeInOut)
		{
			yield return Yielders.WaitForSeconds(m_kFadeTime);
		}

		if (scene == SceneType.kMain)
		{
			StageMapManager.Instance.StartStageMapAni();
		}

		if (onLoaded != null)
		{
			onLoaded();
		}
	}
}
