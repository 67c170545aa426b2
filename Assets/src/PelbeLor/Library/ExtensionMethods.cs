/*
 * Provides small Unity helpers: single-axis setters for local position and scale, showing and
 * hiding sprites on UI images, list-index and bool helpers, and a shift from UTC to local time.
 * Each axis setter rebuilds the whole vector and keeps the other two axes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

namespace PelbeLor.Library
{
	public static class ExtensionMethods
	{
        public static void ChangePosition( this RectTransform rect , UnityEngine.Vector3 pos )
        {
            rect.anchoredPosition3D = pos;
        }

		public static void DisableSprite(this Image image)
		{
			// A clear color makes the image invisible.
			image.color = Color.clear;
			image.sprite = null;
		}

		public static void EnableSprite(this Image image, Sprite sprite, bool useNativeSize = false, bool useSpritePivot = false)
		{
			if (null == sprite)
			{
				image.DisableSprite();
				return;
			}

			// White leaves the sprite's own colors untinted and undoes the clear color set by
			// DisableSprite.
			image.color = Color.white;
			image.sprite = sprite;

			if (useNativeSize)
			{
				image.SetNativeSize();
			}
		}

		public static void LocalPositionSetX(this Transform tr, float x)
		{
			tr.localPosition = new Vector3(x, tr.localPosition.y, tr.localPosition.z);
		}

		public static void LocalPositionSetY(this Transform tr, float y)
		{
			tr.localPosition = new Vector3(tr.localPosition.x, y, tr.localPosition.z);
		}

		public static void LocalPositionSetZ(this Transform tr, float z)
		{
			tr.localPosition = new Vector3(tr.localPosition.x, tr.localPosition.y, z);
		}

		public static void LocalScaleSetX(this Transform tr, float x)
		{
			tr.localScale = new Vector3(x, tr.localScale.y, tr.localScale.z);
		}

		public static void LocalScaleSetY(this Transform tr, float y)
		{
			tr.localScale = new Vector3(tr.localScale.x, y, tr.localScale.z);
		}

		public static int GetLastIndex(this List<int> list)
		{
			return list.GetLastIndex<int>();
		}

		public static int GetLastIndex<T>(this List<T> list)
		{
			// An empty list also returns 0, the same as a one-item list, so callers cannot tell
			// the two apart from the result.
			if (list.Count > 0)
			{
				return list.Count - 1;
			}
			return 0;
		}

		public static bool ReverseValue(this bool b)
		{
			if (b)
			{
				b = false;
			}
			else
			{
				b = true;
			}

			return b;
		}


		public static DateTime TimeDifferenceApplied(this DateTime utcNowTime)
		{
			// This is the local offset from UTC, negated: at UTC+9 it is minus nine hours, so
			// subtracting it adds nine hours to the given UTC time.
			TimeSpan timeDifference = System.DateTime.UtcNow - System.DateTime.Now;
			return utcNowTime - timeDifference;
		}
	}
}
