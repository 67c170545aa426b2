// Stands in for Unity's renderers and effects (Renderer, SpriteRenderer, ParticleSystem, Camera,
// AudioSource, Rigidbody2D, SortingLayer): they keep the values set on them; nothing is drawn or played.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material m_shared = new Material { name = "Default-Material" };
		Material m_instance;

		public int sortingLayerID { get; set; }

		public Material sharedMaterial { get { return m_shared; } set { m_shared = value; m_instance = null; } }

		/// <summary>Like Unity: the first read makes this renderer's own copy of the shared material.</summary>
		public Material material
		{
			get { if (m_instance == null && m_shared != null) m_shared = m_instance = m_shared.Copy(); return m_instance; }
			set { m_shared = m_instance = value; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public sealed class ParticleSystem : Component
	{
		public struct Particle { }

		public float emissionRate { get; set; } = 10f;
		public float startSpeed { get; set; } = 5f;
		public float startLifetime { get; set; } = 5f;
		public int maxParticles { get; set; } = 1000;
	}

	public sealed class Camera : Behaviour
	{
		/// <summary>The camera tagged MainCamera; the scene's (a placeholder one when the scene has none).</summary>
		public static Camera main
		{
			get
			{
				foreach (var c in FindObjectsOfType<Camera>())
					if (c.gameObject.tag == "MainCamera") return c;
				var go = new GameObject("Main Camera", true, false) { tag = "MainCamera" };
				return go.AddComponent<Camera>();
			}
		}

		public float orthographicSize { get; set; } = 5f;
		public RenderTexture targetTexture { get; set; }

		/// <summary>Nothing is drawn.</summary>
		public void Render() { }

		/// <summary>An orthographic camera: screen pixels to world units around the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unitsPerPixel = orthographicSize * 2f / Screen.height;
			var p = transform.position;
			return new Vector3(p.x + (position.x - Screen.width / 2f) * unitsPerPixel, p.y + (position.y - Screen.height / 2f) * unitsPerPixel, position.z + p.z);
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }
		public AudioClip lastPlayed { get; private set; }
		public void Play() { isPlaying = true; lastPlayed = clip; }
		public void PlayOneShot(AudioClip oneShot) { lastPlayed = oneShot; }
		public void Stop() { isPlaying = false; }
	}

	/// <summary>A blank sound: nothing is played.</summary>
	public sealed class AudioClip : Object
	{
	}

	public sealed class Rigidbody2D : Component
	{
		public bool isKinematic { get; set; }
	}

	public static class SortingLayer
	{
		public static int NameToID(string name) { return Animator.StringToHash(name); }
	}
}
