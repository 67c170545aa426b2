/*
 * Starts the game scene for a stage chosen in the editor. Start creates the game's singleton
 * managers and points StageManager at the editor's current stage list and stage number. It then
 * loads the stage, places the decoration and the current character, opens the game UI and, one
 * second later, the start goal popup.
 */
using PelbeLor.Library;
using UnityEngine;
using BPProtocol;

public class EditorGameMain : MonoBehaviour
{
    private bool m_isLoadFirst = true;

    void Start()
    {
        Application.targetFrameRate = 60;

        TMonoSingleton<ResourceManager>.Create();
		TMonoSingleton<LogicDataManager>.Create();
        TMonoSingleton<UpdateManager>.Create();
        TMonoSingleton<SystemManager>.Create();
        TMonoSingleton<SceneManager>.Create();
        TMonoSingleton<UserManager>.Create();
        TMonoSingleton<UIManager>.Create();
        TMonoSingleton<ScreenManager>.Create();
        TMonoSingleton<StageManager>.Create();
        TMonoSingleton<SpriteManager>.Create();
        TMonoSingleton<TileSpriteManager>.Create();
        TMonoSingleton<ScoreCalculator>.Create();
        TMonoSingleton<ScreenManager>.Instance.setCheckOrientation(true);

        TMonoSingleton<ResourceManager>.Create();
        TMonoSingleton<SystemManager>.Create();
        TMonoSingleton<UpdateManager>.Create();
        TMonoSingleton<SceneManager>.Create();

        TMonoSingleton<StageManager>.Create();
        TMonoSingleton<BonusStageManager>.Create();
        TMonoSingleton<EventStageManager>.Create();
        TMonoSingleton<WeekendStageManager>.Create();
        TMonoSingleton<UIManager>.Create();
        TMonoSingleton<GameManager>.Create();
        TMonoSingleton<SoundManager>.Create();

        TMonoSingleton<SceneManager>.Instance.SetCurrentScene(SceneType.kGame);
        TMonoSingleton<UIManager>.Instance.InitUI();
        TMonoSingleton<SoundManager>.Instance.PlayBGM(SoundType.BGMIngame1);

        // The editor's stage list and current stage number are handed to StageManager as an
        // adventure stage before LoadStartStage runs.
        TMonoSingleton<StageManager>.Instance.SetStageSpecs(TMonoSingleton<EditorStageDataManager>.Instance.CurrentStageSpecList);
        TMonoSingleton<StageManager>.Instance.SetCurrentStageNum(PlayType.kAdventure, TMonoSingleton<StageEditorManager>.Instance.CurrentStageSpec.Number);
        TMonoSingleton<TutorialMananger>.Instance.InitTutorialCamera();

        TMonoSingleton<GameManager>.Instance.LoadStartStage();

        // The scene must contain an object named DecorationPrefab with a DecorationManager,
        // because GetComponent is called directly on the Find result.
        DecorationManager decomanager = GameObject.Find("DecorationPrefab").GetComponent<DecorationManager>();
        decomanager.Initialize();
        decomanager.InitDecorationRoom(ClientDataManager.Instance.DecoInfoList);

        var prefab = TMonoSingleton<SpriteManager>.Instance.GetCharacterPrefab(ClientDataManager.Instance.CurrentCharacter.m_id);

        // The character is attached under the decoration's character transform only when the
        // prefab lookup returns one.
        if (prefab != null && decomanager != null)
        {
            prefab.transform.SetParent(decomanager.CharacterTransform, false);
            TMonoSingleton<GameManager>.Instance.SetCharacter(prefab);
        }
        // Set UI
        TMonoSingleton<UIManager>.Instance.Open(UIType.kGame);

        // The start goal popup opens one second after the game UI, through a delayed callback.
        StartCoroutine(BPUtillity.SleepEndEvent(() =>
         {
             TMonoSingleton<UIManager>.Instance.Open(UIType.kStartGoalPopUp);
         }, 1.0f));
    }
}
