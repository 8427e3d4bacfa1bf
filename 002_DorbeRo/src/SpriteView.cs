/*
 * Holds a main and a back SpriteRenderer, two sprite variants and two optional effect objects,
 * with pass-through accessors. BasicSprite and BlurSprite are only handed out here and never
 * applied by this class.
 */
using UnityEngine;

public class SpriteView : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer _spriteRenderer;
    [SerializeField]
    private SpriteRenderer _backSprite;

    [SerializeField]
    private Sprite _basicSprite;
    [SerializeField]
    private Sprite _blurSprite;

    [SerializeField]
    private GameObject _highlightEffectObject;
    [SerializeField]
    private GameObject _splashEffectObject;

    public Sprite Sprite
    {
        get { return _spriteRenderer.sprite; }
        set { _spriteRenderer.sprite = value; }
    }

    public bool IsBackEnabled
    {
        get
        {
            return _backSprite.enabled;
        }
        set
        {
            _backSprite.enabled = value;
        }
    }

    private void OnValidate()
    {
        // Falls back to the first and second SpriteRenderers found under this object, so the
        // hierarchy needs at least two when both fields are empty.
        if (_spriteRenderer == null)
        {
            _spriteRenderer = GetComponentsInChildren<SpriteRenderer>()[0];
        }
        if (_backSprite == null)
        {
            _backSprite = GetComponentsInChildren<SpriteRenderer>()[1];
        }
    }

    public Sprite BasicSprite { get { return _basicSprite; } }
    public Sprite BlurSprite { get { return _blurSprite; } }

    public bool HighlightEnabled
    {
        set
        {
            // SetActive runs only when the state changes, and an unassigned effect object is
            // ignored.
            if (_highlightEffectObject != null && _highlightEffectObject.activeSelf != value)
                _highlightEffectObject.SetActive(value);
        }
    }

    public bool SplashEffectObject
    {
        set
        {
            if (_splashEffectObject != null && _splashEffectObject.activeSelf != value)
                _splashEffectObject.SetActive(value);
        }
    }
}
