using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One reused row of a PooledScrollRect: Setup shows the row at placement of the list's data.
/// </summary>
public abstract class PooledScrollRectElement<TData> : MonoBehaviour
{
	public abstract void Setup(int placement, List<TData> allData);
}
