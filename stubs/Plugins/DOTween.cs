// Stands in for DOTween (DG.Tweening): tweens advance each simulated frame and reach their end
// value after their duration.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public enum LogBehaviour { Default, Verbose, ErrorsOnly }

	public enum Ease { Unset, Linear, OutQuad }

	public interface IDOTweenInit
	{
		IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
	}

	public class Tween
	{
		internal float m_duration, m_elapsed;
		internal Ease m_ease = Ease.OutQuad;
		internal System.Func<bool> m_targetAlive;
		internal System.Action<float> m_apply;
		public bool IsComplete { get; internal set; }
	}

	public class Tweener : Tween { }

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.m_ease = ease; return t; }
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = target.localPosition;
			return DOTween.Add(new Tweener { m_duration = duration, m_targetAlive = () => target != null,
				m_apply = k => target.localPosition = start + (endValue - start) * k });
		}
	}

	public class DOTween : IDOTweenInit
	{
		static readonly List<Tween> s_tweens = new List<Tween>();
		static bool s_hooked;

		/// <summary>
		/// Arguments are ignored in this stub, while real DOTween.Init applies the recycling,
		/// safe-mode and log settings.
		/// </summary>
		public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
		{
			Hook();
			return new DOTween();
		}

		/// <summary>
		/// Capacities are ignored here; real DOTween presizes its tween pools with them.
		/// </summary>
		public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity) { return this; }

		static void Hook()
		{
			if (s_hooked) return;
			s_hooked = true;
			Engine.s_frameHooks.Add(Update);
		}

		internal static T Add<T>(T t) where T : Tween
		{
			Hook();
			s_tweens.Add(t);
			return t;
		}

		static void Update()
		{
			foreach (var t in s_tweens.ToArray())
			{
				if (!t.m_targetAlive()) { s_tweens.Remove(t); continue; }
				t.m_elapsed += Time.deltaTime;
				float k = t.m_duration <= 0 ? 1f : Mathf.Clamp01(t.m_elapsed / t.m_duration);
				t.m_apply(t.m_ease == Ease.Linear ? k : k * (2f - k));
				if (k >= 1f) { t.IsComplete = true; s_tweens.Remove(t); }
			}
		}
	}
}
