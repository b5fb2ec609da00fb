public static class AtlasManager
{
	/// <summary>
	/// The file-name part of a texture path: what follows the last '/'.
	/// </summary>
	public static string TexturePathToTextureName(string path)
	{
		if (string.IsNullOrEmpty(path)) return path;
		return path.Substring(path.LastIndexOf('/') + 1);
	}
}
