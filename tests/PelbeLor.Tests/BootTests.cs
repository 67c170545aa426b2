using System.Linq;
using PelbeLor.Library;
using UnityEngine;
using Xunit;

public class BootTests
{
	private static bool bootToLogin(string saveFolder, bool resetUserData = false)
	{
		TestHost.Start(PlayerHost.BootScene, saveFolder);
		EngineHost.LiveBehaviours.OfType<ApplicationMain>().Single().ResetUserData = resetUserData;
		return EngineHost.RunUntil(() => SceneManager.Instance != null && SceneManager.Instance.CurrentScene == SceneType.kLogin, 10f);
	}

	[Fact]
	public void BootCreatesTheManagersAndChangesToTheLoginScene()
	{
		Assert.True(bootToLogin(TestHost.NewSaveFolder()));

		Assert.Equal("LoginScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.Equal("1.0.0", ApplicationMain.ClientVersion);
		Assert.Equal("KR", ApplicationMain.CountryCode);
		Assert.NotNull(UserManager.Instance);
		Assert.NotNull(UIManager.Instance);
		Assert.NotNull(ADManager.Instance);
		Assert.Equal(45, Application.targetFrameRate);
		// Without logos the boot waits 2 seconds before the change.
		Assert.True(Time.time >= 2f);
	}

	[Fact]
	public void ASecondRunFindsWhatTheFirstSavedAndResetWipesIt()
	{
		string saveFolder = TestHost.NewSaveFolder();
		Assert.True(bootToLogin(saveFolder));
		PlayerPrefs.SetString("UserID", "someone");
		PlayerPrefs.Save();

		Assert.True(bootToLogin(saveFolder));
		Assert.Equal("someone", UserManager.Instance.UserProperty.userID);

		Assert.True(bootToLogin(saveFolder, true));
		Assert.Equal(string.Empty, UserManager.Instance.UserProperty.userID);
		Assert.False(PlayerPrefs.HasKey("UserID"));
	}

	[Fact]
	public void APathLoadedWhileItsAsyncLoadRunsStaysCachedAndLaterAsyncLoadsStillFinish()
	{
		Assert.True(bootToLogin(TestHost.NewSaveFolder()));
		ResourceManager resources = ResourceManager.Instance;
		resources.LoadAsync("Prefabs/UI/UIWorldMapItem");
		GameObject item = resources.Load<GameObject>("Prefabs/UI/UIWorldMapItem");
		resources.LoadAsync("Prefabs/UI/UIGetRewardItem");
		EngineHost.RunFrames(2);

		Assert.Same(item, resources.Load<GameObject>("Prefabs/UI/UIWorldMapItem"));
		Assert.True(resources.IsLoaded("Prefabs/UI/UIGetRewardItem"));
	}

	private class CountingManager : TMonoSingleton<CountingManager>
	{
		public int m_initializeCount;

		public override void Initialize()
		{
			++m_initializeCount;
		}
	}

	[Fact]
	public void ASingletonIsNullUntilCreatedAndIsCreatedOnce()
	{
		TestHost.Start(PlayerHost.BootScene);
		Assert.Null(CountingManager.Instance);

		CountingManager first = CountingManager.Instance.Create();
		Assert.Same(first, TMonoSingleton<CountingManager>.Create());
		Assert.Equal(1, first.m_initializeCount);
	}

	[Fact]
	public void ASceneChangeDestroysWhatWasNotKept()
	{
		TestHost.Start(PlayerHost.BootScene);
		CountingManager.Instance.Create();
		GameObject sceneObject = new GameObject("SceneObject");

		UnityEngine.SceneManagement.SceneManager.LoadScene("LoginScene");
		EngineHost.Step();

		Assert.True(sceneObject == null);
		Assert.NotNull(CountingManager.Instance);
	}
}
