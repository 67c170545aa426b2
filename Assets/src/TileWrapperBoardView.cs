using UnityEngine;

/// <summary>
/// Shows the covers over board cells (GameManager holds it).
/// </summary>
public class TileWrapperBoardView : MonoBehaviour
{
}
