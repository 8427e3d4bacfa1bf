/*
 * Shows one postcard slot in a collection. An unlocked postcard gets its image and furniture
 * object, a missing or locked one gets the lock and the locked back, and a click reports the
 * slot's postcard to any listener.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PostcardItemView : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private Image _back;
    [SerializeField] private Sprite _backOpenedSprite;
    [SerializeField] private Sprite _backLockedSprite;
    [SerializeField] private Image _image;
    [SerializeField] private GameObject _lockObject;
    [SerializeField] private GameObject _furnitureObject;

    private Postcard _postcard;

    /// <summary>
    /// Starts with an empty handler, so Invoke never meets a null delegate; a null postcard is
    /// passed on as it is.
    /// </summary>
    public static event Action<Postcard> OnClickedEvent = (_) => { };

    public void Init(Postcard postcard)
    {
        _postcard = postcard;
        
        // A null postcard is treated like a locked one throughout.
        _back.gameObject.SetActive(_postcard == null || !_postcard.IsActive);
        _back.sprite = _postcard != null && _postcard.IsActive ? _backOpenedSprite : _backLockedSprite;
        _image.gameObject.SetActive(_postcard != null && _postcard.IsActive);
        _lockObject.SetActive(_postcard == null || !_postcard.IsActive);

        _furnitureObject.SetActive(_postcard != null && _postcard.IsActive);

        _image.enabled = _postcard != null && _postcard.IsActive;
        
        // Prefers the preview sprite and falls back to the full sprite, even for a locked postcard
        // whose image stays hidden.
        _image.sprite = _postcard != null ? (_postcard.PreviewSprite != null ? _postcard.PreviewSprite : _postcard.Sprite) : null;
    }
    
    public void OnPointerClick(PointerEventData eventData)
    {
        OnClickedEvent.Invoke(_postcard);
    }
}
