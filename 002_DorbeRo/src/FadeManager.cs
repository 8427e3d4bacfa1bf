/*
 * Temporarily swaps the material of every Image and the font asset of every TextMeshProUGUI under
 * the configured root objects, then puts the originals back. ShowFade restores any earlier swap
 * and then creates one FadeItem per element. Each item saves the old value and applies the new one
 * in its constructor. Elements under the ignore roots, and images listed by FadeIgnoreMark
 * components, are skipped. HideFade restores every item and destroys the ignore mark that ShowFade
 * received.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FadeManager : MonoBehaviour
{
    [SerializeField]
    private Material _fadeMaterial = null;

    [SerializeField]
    private TMP_FontAsset _tmpFontAsset;

    [SerializeField]
    private List<GameObject> _rootObjectList = null;

    [SerializeField]
    private List<GameObject> _rootIgnoreObjectList = null;

    private FadeIgnoreMark _currentIgnoreMark = null;
    readonly List<FadeItemBase> _fadeItemList = new List<FadeItemBase>();

    public bool IsFade { get; private set; }

    private static FadeManager _instance;

    public static FadeManager Instance
    {
        get
        {
            // Unity's overloaded null check also catches a destroyed instance, so a new search
            // runs after the cached manager is destroyed.
            if (_instance == null)
            {
                _instance = FindObjectOfType<FadeManager>();
            }
            return _instance;
        }
    }

    public void ShowFade(FadeIgnoreMark ignoreMark)
    {
        IsFade = true;
        _currentIgnoreMark = ignoreMark;
        // Restoring before clearing matters when ShowFade is called twice: otherwise the new items
        // would save the fade material or font as their "original" and the real values would be
        // lost.
        foreach (var item in _fadeItemList)
        {
            item.Restore();
        }
        _fadeItemList.Clear();

        // This list is not reset per root, so exclusions found under one root also apply to every
        // root after it.
        var ignoreImageList = new List<Image>();
        foreach (var rootObject in _rootIgnoreObjectList)
        {
            if (rootObject == null || rootObject.GetComponentsInChildren<Image>() == null)
            {
                continue;
            }
            ignoreImageList.AddRange(rootObject.GetComponentsInChildren<Image>());
        }
        foreach (var rootObject in _rootObjectList)
        {
            if (rootObject == null)
            {
                continue;
            }
            var imageList = new List<Image>(rootObject.GetComponentsInChildren<Image>());

            var ignoreMarks = rootObject.GetComponentsInChildren<FadeIgnoreMark>();
            foreach (var fadeIgnoreMark in ignoreMarks)
            {
                if (fadeIgnoreMark.ImageList != null)
                {
                    ignoreImageList.AddRange(fadeIgnoreMark.ImageList);
                }
            }

            // List.Remove only deletes a match that is present, so ignore images from other
            // hierarchies are harmless no-ops.
            foreach (var ignoreImage in ignoreImageList)
            {
                imageList.Remove(ignoreImage);
            }

            foreach (var image in imageList)
                _fadeItemList.Add(new FadeItemImage(image, _fadeMaterial));
        }

        var ignoretextList = new List<TextMeshProUGUI>();
        foreach (var rootObject in _rootIgnoreObjectList)
        {
            if (rootObject == null)
            {
                continue;
            }
            ignoretextList.AddRange(rootObject.GetComponentsInChildren<TextMeshProUGUI>());
        }
        foreach (var rootObject in _rootObjectList)
        {
            if (rootObject == null)
            {
                continue;
            }
            var textList = new List<TextMeshProUGUI>(rootObject.GetComponentsInChildren<TextMeshProUGUI>());

            var ignoreMarks = rootObject.GetComponentsInChildren<FadeIgnoreMark>();
            foreach (var fadeIgnoreMark in ignoreMarks)
            {
                if (fadeIgnoreMark.ImageList != null)
                {
                    ignoreImageList.AddRange(fadeIgnoreMark.ImageList);
                }
            }

            foreach (var ignoreText in ignoretextList)
            {
                textList.Remove(ignoreText);
            }

            foreach (var text in textList)
                _fadeItemList.Add(new FadeItemText(text, _tmpFontAsset));
        }
    }

    public void HideFade()
    {
        // The guard makes HideFade safe to call when no fade is active, so the ignore mark is not
        // destroyed by a stray call.
        if (!IsFade)
        {
            return;
        }
        IsFade = false;

        if (_currentIgnoreMark != null)
        {
            // Destroy is given the component, not its GameObject, so only the FadeIgnoreMark is
            // removed.
            Destroy(_currentIgnoreMark);
        }

        foreach (var item in _fadeItemList)
        {
            item.Restore();
        }
        _fadeItemList.Clear();
    }

    /// <summary>
    /// The base Restore does nothing; the subclasses each undo one swap.
    /// </summary>
    protected class FadeItemBase
    {
        public virtual void Restore()
        {
        }
    }

    protected class FadeItemText : FadeItemBase
    {
        readonly TextMeshProUGUI _text;
        readonly TMP_FontAsset _backUpFont;
        /// <summary>
        /// The font must be read before it is overwritten, so that Restore can put the original
        /// back.
        /// </summary>
        public FadeItemText(TextMeshProUGUI text, TMP_FontAsset newFontAsset)
        {
            _text = text;
            _backUpFont = text.font;
            text.font = newFontAsset;
        }

        public override void Restore()
        {
            _text.font = _backUpFont;
        }
    }

    protected class FadeItemImage : FadeItemBase
    {
        readonly Image _image;
        readonly Material _backUpMaterial;
        /// <summary>
        /// The material is swapped as soon as the item is created. The item must stay in
        /// _fadeItemList, or its backup is lost and the image keeps the fade material.
        /// </summary>
        public FadeItemImage(Image image, Material newMaterial)
        {
            _image = image;
            _backUpMaterial = image.material;
            _image.material = newMaterial;
        }

        public override void Restore()
        {
            _image.material = _backUpMaterial;
        }
    }
}
