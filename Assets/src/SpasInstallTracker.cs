/*
 * Keeps one component alive across scene loads and stores each referrer string it receives in
 * PlayerPrefs.
 */
using Facebook.Unity;
using UnityEngine;

public class SpasInstallTracker : MonoBehaviour
{
    public static readonly string ReferrerKey = "spas_refferer_data";

    void Awake()
    {
        DontDestroyOnLoad(this);
    }
    void Start()
    {
    }

    void Update()
    {
    }  

    public void OnReferrer(string referrer)
    {
        // Each call overwrites the previously stored referrer under the same key.
        PlayerPrefs.SetString(ReferrerKey, referrer);

    }
}
