// Stand-in for the device's expansion-file (OBB) service: the expansion folder is the one the OBB_PATH
// setting names; no store can be reached to fetch a missing file.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class GooglePlayDownloader
{
	public static bool RunningOnAndroid() { return true; }

	public static string GetExpansionFilePath()
	{
		string path = Environment.GetEnvironmentVariable("OBB_PATH");
		return !string.IsNullOrEmpty(path) && Directory.Exists(path) ? path : null;
	}

	static string FindObb(string expansionFilePath, string prefix)
	{
		if (expansionFilePath == null || !Directory.Exists(expansionFilePath)) return null;
		return Directory.GetFiles(expansionFilePath, prefix + "*.obb").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
	}

	public static string GetMainOBBPath(string expansionFilePath) { return FindObb(expansionFilePath, "main"); }
	public static string GetPatchOBBPath(string expansionFilePath) { return FindObb(expansionFilePath, "patch"); }

	public static void FetchOBB() { Debug.Log("FetchOBB: no store can be reached"); }
}
