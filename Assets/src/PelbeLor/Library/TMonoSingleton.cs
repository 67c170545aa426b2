using UnityEngine;

namespace PelbeLor.Library
{
	/// <summary>
	/// A manager that lives once for the whole run. Instance stays null until Create runs, so code
	/// can ask whether a manager exists (the editor managers are tested that way).
	/// </summary>
	public abstract class TMonoSingleton<T> : MonoBehaviour where T : TMonoSingleton<T>
	{
		private static T m_instance = null;

		public static T Instance
		{
			get { return m_instance; }
		}

		/// <summary>
		/// Makes the manager's object, keeps it across scenes and initializes it; a second call
		/// returns the manager that already exists.
		/// </summary>
		public static T Create()
		{
			if (m_instance != null)
			{
				return m_instance;
			}

			GameObject go = new GameObject(typeof(T).Name);
			DontDestroyOnLoad(go);
			m_instance = go.AddComponent<T>();
			m_instance.Initialize();
			return m_instance;
		}

		/// <summary>
		/// Runs once, right after the manager is created.
		/// </summary>
		public virtual void Initialize()
		{
		}

		/// <summary>
		/// Runs when the manager's object is destroyed.
		/// </summary>
		public virtual void Destroy()
		{
		}

		protected virtual void OnDestroy()
		{
			if (m_instance == this)
			{
				Destroy();
				m_instance = null;
			}
		}
	}
}
