// Stands in for Unity's SerializeField attribute: it marks a non-public field as serialized
// (placeholders fill it).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}
