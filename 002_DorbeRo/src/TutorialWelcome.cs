/*
 * Welcome-screen behaviour that starts the main game once and, in CheckVersion, wipes local player
 * data when the app version changes.
 */
using UnityEngine;
using Debug = CustomDebugLogger;

public class TutorialWelcome : MonoBehaviour
{
    private const string RESET_VERSION = "version_for_reset";
    
    private bool IsInteractionBlocked { get; set; }

    private void CheckVersion()
    {
        // With no connection the check is skipped and the stored version is left as it is, so the
        // check runs again on the next call.
        if (ServerManager.Instance.IsActiveInternetConnection(false) == false)
        {
            return;
        }
        
        // A missing key reads as an empty string, so a first launch also takes this path.
        if (PlayerPrefs.GetString(RESET_VERSION) != Application.version)
        {
            ServerManager.Instance.OfflineData.ResetOfflineData();
            GeneralPlayerPrefs.ClearPlayerPrefs();
            MatchManager.Instance.nameConfig = string.Empty;
            PlayerProgressManager.Instance.DeleteImages();
            PlayerProgressManager.Instance.DeletePreviews();
            PlayerPrefs.DeleteAll();
            PlayerProgressManager.Instance.ResetProgress(null);
            if (Application.isMobilePlatform)
            {
                ServerManager.Instance.GeneralRequests.SendAllProgress();
            }
            // Written last because PlayerPrefs.DeleteAll above would erase it.
            PlayerPrefs.SetString(RESET_VERSION, Application.version);
        }
    }

    public void StartGame()
    {
        if (AssetBundleManager.Instance.IsLoading || IsInteractionBlocked)
        {
            return;
        }
        
        if (PlayerProgressManager.Instance.IsVersionValid() == false)
        {
            return;
        }

        // Set only after both checks pass and never cleared here, so repeated calls cannot start a
        // second scene load.
        IsInteractionBlocked = true;

        CharacterPool.Instance.DespawnCharacter();
        LoaderScene.Instance.LoadMain();
    }
}
