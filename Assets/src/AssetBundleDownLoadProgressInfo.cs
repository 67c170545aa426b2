/// <summary>
/// Progress of AssetBundleDownLoader.Download: bundle current of total (new ones only), the
/// current bundle's progress (0-1) and size in KB (-1 if unknown), and whether it is new.
/// </summary>
public struct AssetBundleDownLoadProgressInfo
{
	public int current;
	public int total;
	public float currentProgress;
	public float currentSize;
	public bool isNewVersion;
}
