/*
 * Shows the child elements while the asset bundle manager reports files still unloaded, and
 * reveals a retry-download button when the episode popup reports a failed bundle download. Opening
 * that popup hides the button again.
 */
using CustomDebugLogger;
using TelreVex.MagicBakery;
using UnityEngine;

public class MapCloud : MonoBehaviour {
    [SerializeField] private RectTransform[] _children;
    [SerializeField] private GameObject _tryDownloadButton;

    private void Start() {
        // Checked once at Start, so children stay visible even if loading finishes later.
        ChangeChildrenState(!AssetBundleManager.Instance.loadedAssets.AllFilesLoaded);
    }

    private void OnEnable() {
        // Paired with the unsubscribe in OnDisable so the static event never calls a disabled
        // cloud.
        SelectNewEpisodePopUp.OnDownloadBundleFail += ActivateDownloadButton;
    }

    private void OnDisable() {
        SelectNewEpisodePopUp.OnDownloadBundleFail -= ActivateDownloadButton;
    }

    private void ChangeChildrenState(bool isActive) {
        foreach (var child in _children) {
            if (child != null) {
                child.gameObject.SetActive(isActive);
            }
        }
    }

    private void ActivateDownloadButton() {
        _tryDownloadButton.SetActive(true);
    }

    public void OpenSelectNewEpisodePopUp() {    
        StateManager.Instance.ChangeState(StateType.SelectNewEpisode);
        _tryDownloadButton.SetActive(false);
    }

    public void UpdateButtonPressed() {
        // Only logs a warning.
        DebugLogger.W("Check internet connection");
    }
}
