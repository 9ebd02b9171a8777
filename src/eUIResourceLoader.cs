/// <summary>
/// original possibilities are resource or streaming or assetbundle directory.
/// </summary>
public enum eUIResourceLoader
{
	None = -1,
	ResourcesDirectory = 0,
	StreamingDirectory,
	LocalAssetBundleDirectory,
	qty
}
