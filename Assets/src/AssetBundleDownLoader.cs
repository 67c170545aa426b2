/*
 * Fetches the platform's asset bundle manifest from one of two server URLs, decides whether any
 * bundle still needs downloading, then downloads or loads from cache every bundle and keeps them
 * by name. SetURL must run before CheckNewVersion, which loads the manifest bundle and alternates
 * between the two URLs on timeout or error, up to five tries in all. It then tells its callback
 * whether any bundle hash is not yet cached. Download relies on the manifest that check stored and
 * reports progress per bundle through a struct callback. GetAsset, LoadAsyncAsset and the unload
 * methods work on the dictionary that Download fills.
 */
using GoogleMobileAds;
using PelbeLor.Library;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssetBundleDownLoader : TMonoSingleton<AssetBundleDownLoader>
{
    /// <summary>
    /// Set to true only when CheckNewVersion has loaded the server manifest.
    /// </summary>
    public static bool UseAssetBundle = false; /// 에셋번들을 실제로 로딩할지 여부를 설정한다.
    /// <summary>
    /// Counts consecutive failed version checks; it is reset on success and when the check gives
    /// up.
    /// </summary>
    private int m_currentNumberOfTryOn;
    private const string editorPath = "Android"; // 한글로 설정했더니 다운로드 실패
    private const string androidPath = "Android";
    private const string iosPath = "iOS";

    /// <summary>
    /// Keyed by the bundle names from the manifest; filled by Download and emptied by the unload
    /// methods.
    /// </summary>
    public Dictionary<string, AssetBundle> m_bundleStorage;    /// 로컬 번들 Assets들을 가진다.
    /// <summary>
    /// The URL in use, which alternates between m_firsturl and m_secondurl on retries.
    /// </summary>
    private string m_url;
    private string m_firsturl;
    private string m_secondurl;


    /// <summary>
    /// Null until CheckNewVersion succeeds; GetBundleVersion falls back to a local string while it
    /// is null.
    /// </summary>
    private AssetBundleManifest m_assetBundleManifest;
    private AssetBundle m_serverBundle;
    private string m_fontAssetVariant;

    private int m_maxNumberOfTryOn = 5;

    public override void Initialize()
    {
        m_bundleStorage = new Dictionary<string, AssetBundle>();
        this.m_assetBundleManifest = null;
    }

    public override void Destroy()
    {
    }

    public void SetFontAssetVariant(string var)
    {
        // The "en" variant is stored as "cn"; every other value is kept as given.
        if (var == "en")
        {
            var = "cn";
        }
        m_fontAssetVariant = var;
    }

    public void SetURL(string url, string url2)
    {
        // The Android folder is appended whatever the running platform, so a base of "X/" becomes
        // "X/Android/".
        url += androidPath + "/";
        url2 += androidPath + "/";
        this.m_url = url;
        this.m_firsturl = url;
        this.m_secondurl = url2;
    }

    /// <summary>
    /// 에셋번들 폴더를 웹서버에서 가져온다.
    /// 그 안에 번들정보가 포함되면 이 폴더가 번들인데도 불구하고.. 무조건 같이 전송된다.
    /// </summary>
    public IEnumerator CheckNewVersion(Action<bool> result)
    {
        // 번들의 버전을 기준으로 다운로드 받기 위해서 Mainfests를 찾아야함
        string wwwUrl = m_url + GetPlatformName();
        // The random query value makes each request URL differ, so a cache can't hand back an
        // older manifest.
        WWW www = new WWW(wwwUrl + "?p=" + UnityEngine.Random.Range(1, 100000000) );
        // The timeout counts down by frame time only while the request is unfinished.
        float timeout = (float)NetworkConfig.TimeOutAssetBundle.TotalSeconds;

        while (www.isDone == false)
        {
            yield return null;
            timeout -= Time.deltaTime;
            if (timeout < 0.0f)
            {
                // On timeout or error the request switches to the other URL and tries again, up
                // to m_maxNumberOfTryOn tries in all.
                www.Dispose();
                retryOtherURLCheckVersion(result);
                yield break;
            }
        }

        if (!string.IsNullOrEmpty(www.error))
        {
            www.Dispose();
            retryOtherURLCheckVersion(result);
            yield break;
        }

        this.m_serverBundle = www.assetBundle;
        UseAssetBundle = true;
        m_currentNumberOfTryOn = 0;
        www.Dispose();

        // The manifest is stored inside the server bundle as an asset named "AssetBundleManifest".
        this.m_assetBundleManifest = m_serverBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");

        CheckCurrentBundleManifestNewVersion(result);
    }
    
    /// <summary>
    /// manifest로 최신버전여부를 판단함
    /// </summary>
    public void CheckCurrentBundleManifestNewVersion(Action<bool> result)
    {
        string[] bundles = getAllAssetBundles();
        bool isNewVersion = false;
        foreach (string assetBundleName in bundles)
        {
            // A bundle is new when its manifest hash is not cached for its URL. The loop stops at
            // the first one; an empty bundle list reports false.
            isNewVersion = !Caching.IsVersionCached(m_url + assetBundleName, m_assetBundleManifest.GetAssetBundleHash(assetBundleName));
            if (isNewVersion)
            {
                break;
            }
        }

        result(isNewVersion);

    }



    /// <summary>
    /// 같은 실패가 반복될 가능성이 없지 않기 때문에(서버 자체에 파일이 존재 하지 않아서)
    /// 서버 URL을 다른것으로 바꿔서 시도해볼 수 있도록 한다.
    /// </summary>
    /// <param name="result"></param>
    private void retryOtherURLCheckVersion(Action<bool> result)
    {
        // After the last try the check gives up and reports no new version.
        if (++m_currentNumberOfTryOn >= m_maxNumberOfTryOn)
        {
            m_currentNumberOfTryOn = 0;
            result(false);
            return;
        }

        m_url = m_url == m_firsturl ? m_secondurl : m_firsturl;
        StartCoroutine(CheckNewVersion(result));
    }

    /// <summary>
    /// kb단위임.
    /// </summary>
    /// <param name="url"></param>
    /// <param name="downloadSize"></param>
    /// <returns></returns>
    private bool getDownloadSize(string url, out float downloadSize)
    {
        downloadSize = 0;

        // GetResponse runs synchronously, so this HEAD request blocks the calling thread until the
        // server answers or fails.
        var request = System.Net.WebRequest.Create(url);
        try
        {
            request.Method = "HEAD";
            using (var response = request.GetResponse())
            {
                int sizeRaw;
                if (int.TryParse(response.Headers.Get("Content-Length"), out sizeRaw))
                {
                    // Integer division drops the remainder, so 1536 bytes gives 1. A missing or
                    // unparsable Content-Length gives -1, and any exception returns false.
                    downloadSize = sizeRaw / 1024;
                }
                else
                {
                    downloadSize = -1;
                }
            }

            return true;
        }
        catch (System.Net.WebException)
        {
            return false;
        }
        catch (Exception)
        {
            return false;
        }
    }


    private string[] getAllAssetBundles()
    {
        return m_assetBundleManifest.GetAllAssetBundles();
    }

    public IEnumerator Download(Action<AssetBundleDownLoadProgressInfo> progress)
    {
        string[] assetBundleNames = getAllAssetBundles();
        int loadedAssetBundleCount = 0;

        // The total counts only uncached bundles, and the current count grows only for those, so
        // cached bundles don't advance the counter.
        int totalAssetBundleCount = 0;
        foreach (string assetBundleName in assetBundleNames)
        {
            if (!Caching.IsVersionCached(m_url + assetBundleName, m_assetBundleManifest.GetAssetBundleHash(assetBundleName)))
            {
                ++totalAssetBundleCount;
            }
        }

        for (int i = 0; i < assetBundleNames.Length; ++i)
        {
            string assetBundleName = assetBundleNames[i];
            // Bundles already in the dictionary are skipped, so calling Download again loads only
            // what is missing.
            if (m_bundleStorage.ContainsKey(assetBundleName))
            {
                continue;
            }

            string assetBundleURL = m_url + assetBundleName;

            // The cache check must come before LoadFromCacheOrDownload, which starts caching this
            // version.
            bool isNewVersion = !Caching.IsVersionCached(assetBundleURL, m_assetBundleManifest.GetAssetBundleHash(assetBundleName));
            WWW www = WWW.LoadFromCacheOrDownload(assetBundleURL, m_assetBundleManifest.GetAssetBundleHash(assetBundleName));

            
            AssetBundleDownLoadProgressInfo info;
            info.current = loadedAssetBundleCount;
            info.total = totalAssetBundleCount;
            info.currentProgress = 0;

            // kb단위임.
            float downloadSize = -1;
            if (getDownloadSize(assetBundleURL, out downloadSize))
            {
                info.currentSize = downloadSize;
            }
            else
            {
                // -1 marks an unknown size, either from a failed request or from a missing header.
                info.currentSize = -1;
            }
            info.isNewVersion = isNewVersion;

            progress(info);

            while (www.isDone == false)
            {
                yield return null;
                info.currentProgress = www.progress;
                progress(info);

                if (!string.IsNullOrEmpty(www.error))
                {
                    // On an error, everything loaded so far is unloaded and the whole download
                    // restarts from the first bundle.
                    www.Dispose();
                    yield return null;
                    UnloadAllBundles();
                    yield return StartCoroutine(Download(progress));
                    yield break;
                }


            }
            // A request that produced no bundle adds nothing, so that name can't be looked up
            // later.
            if (www.assetBundle != null)
            {
                m_bundleStorage.Add(assetBundleName, www.assetBundle);
            }

            www.Dispose();

            if (isNewVersion)
            {
                ++loadedAssetBundleCount;
            }

            info.current = loadedAssetBundleCount;
            // Each bundle ends with a report at progress 1, whether it came from the cache or was
            // downloaded.
            info.currentProgress = 1f;
           
            progress(info);
        }
         
    }

    public IEnumerator LoadAsyncAsset(string bundleName, string assetName, Action<float> progress)
    {
        AssetBundle bundle;
        // For an unknown bundle name the coroutine ends at once without calling progress.
        if (m_bundleStorage.TryGetValue(bundleName, out bundle))
        {
            var request = bundle.LoadAssetAsync(assetName);
            while (!request.isDone)
            {
                progress?.Invoke(request.progress);
                yield return null;
            }
            progress?.Invoke(request.progress);

            // finish
            yield return null;
        }
    }

    public T GetAsset<T>(string bundleName, string assetName) where T : UnityEngine.Object
    {
        AssetBundle bundle;

        if (m_bundleStorage.TryGetValue(bundleName, out bundle))
        {
            return bundle.LoadAsset<T>(assetName);
        }
        // Returns null when the bundle isn't loaded, as well as whatever LoadAsset returns for a
        // missing asset.
        return null;
    }

    public void UnloadBundle(string bundleName)
    {
        AssetBundle bundle;
        if (m_bundleStorage.TryGetValue(bundleName, out bundle))
        {
            // Unload(false) frees the bundle but keeps objects already loaded from it.
            bundle.Unload(false);
            m_bundleStorage.Remove(bundleName);
        }
    }

    /// <summary>
    /// 모든 번들을 언로드한다.
    /// https://docs.unity3d.com/kr/540/Manual/AssetBundles-Native.html
    /// </summary>
    public void UnloadAllBundles()
    {
        if (m_bundleStorage != null)
        {
            foreach (KeyValuePair<string, AssetBundle> bundle in m_bundleStorage)
            {
                // Null entries are skipped, but all entries are removed by the Clear below.
                if (bundle.Value == null)
                {
                    continue;
                }
                bundle.Value.Unload(false);
            }
            m_bundleStorage.Clear();
        }
    }

    public void ClearLoadedBundles()
    {
        UnloadAllBundles();
        // 서버 AssetBundle을 제거
        if (null != m_serverBundle)
        {
            // Unload(true) also destroys the objects loaded from the server bundle, including the
            // manifest object.
            m_serverBundle.Unload(true);
        }
    }

    public string GetBundleVersion(string bundleName)
    {
        if (null != m_assetBundleManifest)
        {
            return m_assetBundleManifest.GetAssetBundleHash(bundleName).ToString();
        }
        else
        {
            // Without a manifest every bundle reports the same value, such as "localversion_1.0"
            // when Application.version is "1.0".
            return string.Format("localversion_{0}", Application.version);
        }
    }

    public string GetPlatformName()
    {
        return GetPlatformForAssetBundles(Application.platform);
    }

    private string GetPlatformForAssetBundles(RuntimePlatform platform)
    {
        switch (platform)
        {
            case RuntimePlatform.Android:
                return androidPath;
            case RuntimePlatform.IPhonePlayer:
                return iosPath;
            case RuntimePlatform.WebGLPlayer:
                return "WebGL";
            case RuntimePlatform.WindowsWebPlayer:
            case RuntimePlatform.OSXWebPlayer:
                return "WebPlayer";
            case RuntimePlatform.WindowsPlayer:
                return "Windows";
            case RuntimePlatform.OSXPlayer:
                return "OSX";
            // The editor and any unlisted platform get null.
            default:
                return null;
        }
    }

    public string GetLocalAssetBundlePath()
    {
        return "file://" + Application.dataPath.Replace("Assets", string.Empty) + "BundleFiles/";
    }
}
