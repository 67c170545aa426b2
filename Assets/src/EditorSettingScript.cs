/*
 * Holds a static choice between server and local asset bundles, Server by default.
 */
using UnityEngine;

public class EditorSettingScript : MonoBehaviour
{
    public enum AssetBundle
    {
        Server, Local
    }

    public static AssetBundle BundleOption = AssetBundle.Server;
}
