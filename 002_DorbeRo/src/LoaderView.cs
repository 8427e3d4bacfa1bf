/*
 * Shows a load window that survives scene changes. The title switches between downloading and
 * loading text. Once given an AsyncOperation, a coroutine copies its progress into the fill bar
 * and a percent label each frame until the operation is done.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LoaderView : MonoBehaviour
{
    [SerializeField]
    private Image progressBar;
    [SerializeField]
    private Text loadTitleLabel;
    [SerializeField]
    private Text tipsLabel;

    private string downloadText;

    private AsyncOperation asyncOperation;

    public void StartShowBundlesLoad()
    {
        downloadText = "Downloading ";
        loadTitleLabel.text = downloadText;
    }

    public void StartShowProgress(AsyncOperation ao)
    {
        asyncOperation = ao;
        downloadText = "Loading ";
        loadTitleLabel.text = downloadText;
        StartCoroutine(UpdateSceneLoad());
    }

    private void Awake()
    {
        Initialize();
        Subscribe();
    }

    private void Initialize()
    {
        // Keeps the window alive while the scene being loaded replaces the current one.
        DontDestroyOnLoad(this.gameObject);
    }

    private void HideThisWindow()
    {
        Unscribe();
        Destroy(this.gameObject);
    }

    private void Subscribe() { }

    private void Unscribe() { }

    IEnumerator UpdateSceneLoad()
    {
        while (!asyncOperation.isDone)
        {
            progressBar.fillAmount = asyncOperation.progress;
            // The cast truncates, so progress 0.456 shows as 45%.
            loadTitleLabel.text = downloadText + (int)(asyncOperation.progress * 100) + "%";
            yield return null;
        }
    }

    private void UpdateUnitPlace(float loadPercent)
    {
        // Maps 0–1 onto 90–100: a loadPercent of 0.55 gives 90 + 5 = 95, so the fill is 0.95.
        var percent = 90f + (int)(loadPercent * 10);
        progressBar.fillAmount = percent / 100f;
        loadTitleLabel.text = downloadText + percent + "%";
    }
}
