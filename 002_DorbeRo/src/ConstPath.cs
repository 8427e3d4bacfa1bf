using System.IO;
using UnityEngine;

/// <summary>
/// Folders of the older version's data files: the shipped data (StreamingAssets), the player's data
/// folder, and where downloaded JSON goes (the player's data folder).
/// </summary>
public class ConstPath
{
    public static string JSON_STREAMING_ASSETS => Application.streamingAssetsPath;
    public static string APPLICATION => Application.persistentDataPath;
    public static string JSON => APPLICATION;
}
