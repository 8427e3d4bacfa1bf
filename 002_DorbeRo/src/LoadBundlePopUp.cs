/*
 * Shows download progress while the asset bundles in the static assetItemList load. Callers set
 * assetItemList, and optionally callbackSuccess, before showing the popup. Show subscribes to the
 * bundle manager's progress event and starts StartLoading, which pauses briefly, loads the list,
 * clears the loading flag and closes if the state is still LoadBundle. Hide unsubscribes, passes
 * the callback whether every item loaded, and then clears the callback so it runs only once.
 */
using Localization;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadBundlePopUp : BehaviourPopUp
{
    public static List<AssetItem> assetItemList = null;
    public static Action<bool> callbackSuccess = null;

    [SerializeField] private ProgressBarLoadBundle _progressBar;
    [SerializeField] private TMPro.TextMeshProUGUI popUpTitle;
    [SerializeField] private TMPro.TextMeshProUGUI messageLabel;

    public override void Show()
    {
        AssetBundleManager.Instance.Initialize();
        AssetBundleManager.Instance.OnLoadProgress += ChangeProgressBar;
        AssetBundleManager.Instance.ShowProgress = true;

        EnabledPopUp();
        UpdateLabels();
        base.Show();
        StartCoroutine(StartLoading());
    }

    private IEnumerator StartLoading()
    {
        _progressBar.Clear();

        if (assetItemList.Count == 0)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.3f);

        yield return AssetBundleManager.Instance.LoadAssetBundle(assetItemList);

        yield return new WaitForSeconds(0.3f);

        AssetBundleManager.Instance.IsLoading = false;

        // Closes only if nothing has moved the state away from LoadBundle during the load.
        if (TelreVex.MagicBakery.StateManager.Instance.CurrentState == TelreVex.MagicBakery.StateType.LoadBundle)
        {
            CloseButton();
        }
    }

    private void ChangeProgressBar(int currentIndex, int maxIndex, float progress)
    {
        _progressBar.UpdateProgress(currentIndex, maxIndex, progress);
    }

    public override void Hide()
    {
        AssetBundleManager.Instance.OnLoadProgress -= ChangeProgressBar;

        bool isLoaded = true;
        foreach (var assetItem in assetItemList)
        {
            // One unloaded item makes the result false; an empty list gives true.
            isLoaded &= assetItem.IsLoaded;
        }

        if (callbackSuccess != null)
        {
            callbackSuccess(isLoaded);
            callbackSuccess = null;
        }

        base.Hide();
    }

    private void UpdateLabels()
    {
        popUpTitle.text = "Downloading".Localize();
        messageLabel.text = "INTERNET_POPUP_LOADING_DESCRIPTION".Localize();
    }
}
