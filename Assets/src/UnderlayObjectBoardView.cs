using UnityEngine;

/// <summary>
/// Shows the objects under the tiles (GameManager holds it).
/// </summary>
public class UnderlayObjectBoardView : MonoBehaviour
{
}
