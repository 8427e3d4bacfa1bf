/*
 * Drives the postcard icon: each frame it mirrors the chest model's state onto the animator, the
 * shine effect, the new-postcard badge and the count text. It localizes the title in Awake and
 * again on each locale change.
 */
using UnityEngine;
using Localization;
using ExtensionMethods;
using TMPro;

public class PostcardIconController : MonoBehaviour
{
    private IPostcardChestModel Model => PostcardChestModel.Instance;

    [SerializeField] private GameObject _newPostcardIndicatorObject;
    [SerializeField] private GameObject _shineEffect;
    [SerializeField] private TextMeshProUGUI _countText;
    [SerializeField] private TextMeshProUGUI _title;
    
    private Animator _animator;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        
        UpdateLocales();
    }

    private void Update()
    {
        UpdateNewPostcardIndicator();
    }

    private void UpdateNewPostcardIndicator()
    {
        // The animator runs only while a new postcard has not yet been opened.
        _animator.enabled = !Model.IsNewPostcardOpened;
        
        // SetActive is called only when the wanted state differs from the current one, so frames
        // with no change leave the object untouched.
        if (_shineEffect.activeSelf != Model.IsAnyCollectionRewardsAvailable())
        {
            _shineEffect.SetActive(Model.IsAnyCollectionRewardsAvailable());   
        }

        if (_newPostcardIndicatorObject != null)
        {
            _newPostcardIndicatorObject.SetActive(!Model.IsNewPostcardOpened);
            _countText.text = Model.NewPostcardsCount.ToString();
        }
    }

    private void UpdateLocales()
    {
        _title.text = "PostcardStoragePopUpTitle".Localize(LocalesCategory.Default);
    }

    private void OnEnable()
    {
        // Subscribed here and removed in OnDisable, so a disabled icon gets no locale callbacks;
        // Awake sets the first text.
        LocaleManager.Instance.OnLocaleChangedEvent += UpdateLocales;
    }

    private void OnDisable()
    {
        LocaleManager.Instance.OnLocaleChangedEvent -= UpdateLocales;
    }
}
