/*
 * Plays an intro on the map scene. At level zero, when coming from the Welcome scene, it fades a
 * full-screen image and a logo to opaque white and then back out. Once faded out, it scrolls the
 * map content upward frame by frame until the newest episode's caption is in view, showing
 * info-point tags as they come fully on screen. Static events tell listeners when each fade ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CustomMemoryFreeMethodSpace;
using DG.Tweening;
using TelreVex.Map;
using TelreVex.MagicBakery;
using MapPreview;
using UnityEngine;
using UnityEngine.UI;

public class MapPreviewController : MonoBehaviour
{
    #region Public Variables

    public static MapPreviewController Instance => GetInstance();

    public static event Action OnFadeInComplete;
    public static event Action OnFadeOutComplete;

    #endregion

    #region Private and Serializagble Variables

    // Singleton
    private static MapPreviewController _instance;
    /// <summary>
    /// The coroutine's 0.51 second wait is sized to run just past this duration.
    /// </summary>
    private const float FADE_IN_TIME = 0.5f;
    private const float FADE_OUT_TIME = 0.5f;

    [SerializeField]
    private Image _fade;

    [SerializeField]
    private Image _logo;

    [SerializeField]
    private ScrollRect _scroll;

    [SerializeField]
    private RectTransform _contentRectTransform;

    [SerializeField]
    private float _speed;

    [SerializeField]
    private MapController _mapController;

    #endregion

    private void Start()
    {
        if (PlayerProgressManager.Instance.progress.currentLevel == 0 && LoaderScene.Instance.PreviousSceneName.Equals("Welcome"))
        {
            StartCoroutine(StartTutorialMapView());
        }
    }

    IEnumerator StartTutorialMapView()
    {
        StartFadeIn();

        // Waits slightly longer than FADE_IN_TIME, so with no delay the fade-out starts after the
        // fade-in tween has finished.
        yield return new WaitForSeconds(0.51f);

        StartFadeOut();
    }

    public void StartFadeIn(float delay = 0f)
    {
        // Only the fade image's tween raises the completion event; the logo tween runs alongside
        // it with the same time and delay.
        _fade.DOColor(new Color(1f,1f,1f,1f), FADE_IN_TIME).SetDelay(delay).OnComplete(FadeInComplete);
        _logo.DOColor(new Color(1f,1f,1f,1f), FADE_IN_TIME).SetDelay(delay);
    }

    void FadeInComplete()
    {
        OnFadeInComplete?.Invoke();
    }

    public void StartFadeOut(float delay = 0f)
    {
        // A normalized vertical position of 1 is the top, so the scroll in ShowMap starts from the
        // top of the map.
        _scroll.verticalNormalizedPosition = 1;
        _fade.DOColor(new Color(1f, 1f, 1f, 0f), FADE_OUT_TIME).SetDelay(delay).OnComplete(FadeOutComplete);
        _logo.DOColor(new Color(1f, 1f, 1f, 0f), FADE_OUT_TIME).SetDelay(delay);
    }

    void FadeOutComplete()
    {
        OnFadeOutComplete?.Invoke();
        StartCoroutine(ShowMap());
        Game.Instance.IsSelectNewEpisode = false;
    }

    IEnumerator ShowMap()
    {
        CustomDebugLogger.DebugLogger.D(_mapController.MapEpisodeList[_mapController.MapEpisodeList.Count - 1].EpisodeId);
        // The last entry of MapEpisodeList is taken as the episode to show; an empty list throws
        // on this index.
        MapEpisode _episode = _mapController.MapEpisodeList[_mapController.MapEpisodeList.Count - 1];
        RectTransform _rectTrans = _episode.CaptionRoot.GetComponent<RectTransform>();
        List<InformationPoint> _infoPoints = _episode.InfoPointController.InfoPointList.ToList<InformationPoint>();
        foreach (var item in _infoPoints)
        {
            item.Tag.gameObject.SetActive(false);
        }
        // Each frame moves the content up by _speed, until the bottom-middle of the caption is
        // visible from the main camera.
        while (!_rectTrans.IsBottomMiddleVisible(Camera.main))
        {
            _contentRectTransform.anchoredPosition = new Vector2(_contentRectTransform.anchoredPosition.x, _contentRectTransform.anchoredPosition.y + _speed);
            foreach (var item in _infoPoints)
            {
                if (item.TagRoot.GetComponent<RectTransform>().IsFullyVisibleFrom(Camera.main))
                {
                    item.Tag.gameObject.SetActive(true);
                    item.Tag.Animator.SetTrigger("OnEpisodeOpen");
                    // Removing an item invalidates the foreach enumerator, so the loop breaks at
                    // once; at most one tag is shown per frame.
                    _infoPoints.Remove(item);
                    break;
                }
            }
            yield return null;
        }
        // Once scrolling stops, the reveal animation runs on the episode's first point only.
        _episode.Points[0].Animator.SetTrigger("Reveal");
        StateManager.Instance.PostponedPopUp.ShowMapAnimation = false;
    }

    #region Singleton Instance
    private static object _lock = new object();

    /// <summary>
    /// The instance is found by a scene search on first use and cached after that.
    /// </summary>
    private static MapPreviewController GetInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<MapPreviewController>();
        }

        return _instance;
    }

    #endregion
}
