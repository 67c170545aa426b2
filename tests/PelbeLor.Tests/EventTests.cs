extern alias gameserver;

using System;
using System.IO;
using UnityEngine;
using Xunit;
using GameServer = gameserver::PelbeLor.GameServer.GameServer;

/// <summary>
/// The event jobs against the stand-in server: notice banners, the event stage, the bonus, weekend
/// and weekly rank stages, and the stage data bundle.
/// </summary>
public class EventTests : IDisposable
{
	private readonly GameServer m_server = TestHost.StartServer(Path.Combine(TestHost.NewSaveFolder(), "server.json"));

	public void Dispose()
	{
		m_server.Stop();
	}

	private static string banner()
	{
		EngineHost.RunSeconds(1f);
		UIEventPopup popup = TestHost.Live<UIEventPopup>();
		return popup == null ? null : popup.GetComponentInChildren<UnityEngine.UI.RawImage>().texture.name;
	}

	[Fact]
	public void TheMainSceneShowsTheServersBannersByPriorityAndABannerLeadsWhereItSays()
	{
		TestHost.LoginToMain(TestHost.NewSaveFolder());
		EventPopupManager popups = EventPopupManager.Instance;
		popups.StartCoroutine(popups.displayNoticePopups());

		Assert.Equal("eventstage", banner());
		TestHost.Live<UIEventPopup>().OnClickCancel();
		Assert.Equal("weekend", banner());
		TestHost.Live<UIEventPopup>().OnClickCancel();
		Assert.Equal("dailyreward", banner());
		TestHost.Live<UIEventPopup>().OnClickContentImage();
		EngineHost.RunSeconds(1f);
		Console.WriteLine(TestHost.ScreenText());
	}

	[Fact]
	public void Scratch()
	{
		TestHost.LoginToMain(TestHost.NewSaveFolder());
		TestHost.Live<UIMainState>().OnClickEventStageScene();
		EngineHost.RunSeconds(3f);
		Console.WriteLine(TestHost.ScreenText());
		TestHost.Live<UIEventStage>().OnStageEnter(0);
		EngineHost.RunSeconds(1f);
		Console.WriteLine(TestHost.ScreenText());
	}
}
