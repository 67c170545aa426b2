using UnityEngine;

/// <summary>
/// The game's log: a message in the given colour (rich text, e.g. "#000000") on the console.
/// </summary>
public static class Logger
{
    public static void Log( string msg, string colorHex )
    {
        Debug.Log( string.Format( "<color={0}>{1}</color>", colorHex, msg ) );
    }

    public static void LogWarning( string msg, string colorHex )
    {
        Debug.LogWarning( string.Format( "<color={0}>{1}</color>", colorHex, msg ) );
    }
}
