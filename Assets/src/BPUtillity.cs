using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class BPUtillity
{
    private static readonly MethodInfo s_memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

    /// <summary>
    /// A deep copy: every object, array and collection reachable from data is copied, so the copy
    /// shares nothing that can change with the original. An object reached twice is copied once,
    /// keeping the copy's own sharing.
    /// </summary>
    public static T CopyData<T>(T data)
    {
        return (T)CopyObject(data, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
    }

    private static object CopyObject(object source, Dictionary<object, object> copies)
    {
        if (source == null)
        {
            return null;
        }
        Type type = source.GetType();
        // Strings, primitives and enums cannot change, and types and delegates are not data.
        if (type.IsPrimitive || type.IsEnum || source is string || source is Type || source is Delegate)
        {
            return source;
        }
        object copy;
        if (copies.TryGetValue(source, out copy))
        {
            return copy;
        }
        Array array = source as Array;
        if (array != null)
        {
            Array arrayCopy = (Array)array.Clone();
            copies.Add(source, arrayCopy);
            if (!type.GetElementType().IsPrimitive)
            {
                int[] index = new int[array.Rank];
                for (int i = 0; i < array.Length; i++)
                {
                    int rest = i;
                    for (int d = array.Rank - 1; d >= 0; d--)
                    {
                        index[d] = rest % array.GetLength(d);
                        rest /= array.GetLength(d);
                    }
                    arrayCopy.SetValue(CopyObject(array.GetValue(index), copies), index);
                }
            }
            return arrayCopy;
        }
        copy = s_memberwiseClone.Invoke(source, null);
        if (!type.IsValueType)
        {
            copies.Add(source, copy);
        }
        for (Type t = type; t != null; t = t.BaseType)
        {
            foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!field.FieldType.IsPrimitive && !field.FieldType.IsEnum)
                {
                    field.SetValue(copy, CopyObject(field.GetValue(source), copies));
                }
            }
        }
        return copy;
    }

    /// <summary>
    /// Waits the given seconds, then runs endEvent.
    /// </summary>
    public static IEnumerator SleepEndEvent(Action endEvent, float seconds)
    {
        yield return Yielders.WaitForSeconds(seconds);
        endEvent();
    }

    /// <summary>
    /// Moves target's local position from start to destination evenly over time seconds, then runs
    /// endEvent (if any).
    /// </summary>
    public static IEnumerator LocalPositionMove(Transform target, Vector3 start, Vector3 destination, float time, Action endEvent = null)
    {
        float elapsed = 0f;
        while (elapsed < time)
        {
            target.localPosition = Vector3.Lerp(start, destination, elapsed / time);
            yield return null;
            elapsed += Time.deltaTime;
        }
        target.localPosition = destination;
        if (endEvent != null)
        {
            endEvent();
        }
    }

    /// <summary>
    /// Puts every renderer of target and its children on the sorting layer.
    /// </summary>
    public static void SetSortingLayer(GameObject target, int sortingLayerID)
    {
        foreach (Renderer renderer in target.GetComponentsInChildren<Renderer>(true))
        {
            renderer.sortingLayerID = sortingLayerID;
        }
    }

    /// <summary>
    /// Waits until the animator has played the state stateName to its end, then runs endEvent.
    /// </summary>
    public static IEnumerator ActionEndAnimation(Animator animator, string stateName, Action endEvent)
    {
        // The state the animator was told to play starts on the next frame.
        yield return null;
        while (animator.GetCurrentAnimatorStateInfo(0).IsName(stateName) && animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
        {
            yield return null;
        }
        endEvent();
    }
}
