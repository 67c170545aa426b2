using UnityEngine;

/// <summary>
/// Shows the board's background cells (GameManager holds it).
/// </summary>
public class TileBackgroundView : MonoBehaviour
{
}
