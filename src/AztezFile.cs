using System.IO;
using UnityEngine;

/// <summary>
/// The save-file store: files live in folders under the persistent data path; folder "" is the
/// save root.
/// </summary>
public static class AztezFile
{
	public static void Save(byte[] data, string file, string folder)
	{
		string path = GetPath(file, folder);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, data);
	}

	public static void Save(string text, string file, string folder)
	{
		string path = GetPath(file, folder);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, text);
	}

	/// <summary>
	/// The file's bytes, or null when it does not exist.
	/// </summary>
	public static byte[] Load(string file, string folder)
	{
		string path = GetPath(file, folder);
		if(!File.Exists(path)) return null;
		return File.ReadAllBytes(path);
	}

	public static bool Exists(string file, string folder)
	{
		return File.Exists(GetPath(file, folder));
	}

	/// <summary>
	/// Deletes the folder with everything in it, if it exists.
	/// </summary>
	public static void DeleteFolder(string folder)
	{
		string path = GetFolder(folder);
		if(Directory.Exists(path)) {
			Directory.Delete(path, true);
		}
	}

	static string GetFolder(string folder)
	{
		if(string.IsNullOrEmpty(folder)) return Application.persistentDataPath;
		return Path.Combine(Application.persistentDataPath, folder);
	}

	static string GetPath(string file, string folder)
	{
		return Path.Combine(GetFolder(folder), file);
	}
}
