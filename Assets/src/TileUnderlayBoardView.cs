using UnityEngine;

/// <summary>
/// Shows the floor pieces under the board (GameManager holds it).
/// </summary>
public class TileUnderlayBoardView : MonoBehaviour
{
}
