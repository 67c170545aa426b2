/*
 * Sets up the stage editor scene in Start by creating the shared singleton managers in a fixed
 * order. Along the way it loads logic data and initialises StageEditorManager only while its PopUp
 * is null. It then marks any existing GameManager invalid and finally sets up sprites.
 * LoadInitScene only waits one second.
 */
using UnityEngine;
using System.Collections;
using PelbeLor.Library;

public class StageEditorMain : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        TMonoSingleton<QualityManager>.Create();
		TMonoSingleton<LogicDataManager>.Create();
		// Logic data is loaded right after its manager is created, before the other managers
		// exist.
		TMonoSingleton<LogicDataManager>.Instance.LoadLogicData();

		TMonoSingleton<UpdateManager>.Create();
        TMonoSingleton<SceneManager>.Create();
        TMonoSingleton<ResourceManager>.Create();
        TMonoSingleton<TileSpriteManager>.Create();
        TMonoSingleton<EditorStageDataManager>.Create();
        TMonoSingleton<StageEditorManager>.Create();
        TMonoSingleton<EffectManager>.Create();
        TMonoSingleton<UserManager>.Create();
        TMonoSingleton<SoundManager>.Create();
        TMonoSingleton<SPASSNSManager>.Create();
		TMonoSingleton<UserManager>.Create();
		TMonoSingleton<BPNetworkManager>.Create();
		TMonoSingleton<MissionManager>.Create();
		ClientDataManager.Instance.InitPropertiesForEditor();
		TMonoSingleton<ADManager>.Create();

        if (TMonoSingleton<StageEditorManager>.Instance.PopUp == null)
        {
            TMonoSingleton<StageEditorManager>.Instance.Initialize();
        }

        // GameManager is not created here; only an instance that already exists is marked invalid.
        if(TMonoSingleton<GameManager>.Instance != null)
        {
            TMonoSingleton<GameManager>.Instance.SetGameStateInvaild();
        }

        TMonoSingleton<TutorialMananger>.Create();
        TMonoSingleton<EditorCaptureScreenMananger>.Create();
        TMonoSingleton<NPCManager>.Create();
        TMonoSingleton<SpriteManager>.Create();
        // Sprites are set up right after SpriteManager is created, as the last step of start-up.
        TMonoSingleton<SpriteManager>.Instance.SetSprites();
    }

    IEnumerator LoadInitScene()
    {
        yield return Yielders.WaitForSeconds(1f);
    }
}
