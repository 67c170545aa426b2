// Stands in for UnityEngine.SceneManagement.SceneManager/Scene: loading builds the scene from
// EngineHost.SceneTable (after the objects not kept with DontDestroyOnLoad are destroyed).
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal string m_name;
		public string name { get { return m_name; } }
	}

	public static class SceneManager
	{
		/// <summary>Inside a frame the load happens at the start of the next frame; outside, at once.</summary>
		public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
		public static Scene GetActiveScene() { return new Scene { m_name = Engine.s_activeScene }; }
	}
}
