/*
 * Postcard collection list built on PooledScrollRect: it supplies the list data plus the viewport
 * and content sizes that the base class uses. InitScroll sets the data, initializes the base and
 * then passes the top position to ScrollMoved. DeInitList swaps in an empty list and initializes
 * zero elements.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PostcardRowsList : PooledScrollRect<PostcardCollectionData, PostcardsRowElement>
{
    private LayoutElement _scrollLayoutElement;
    private RectTransform _scrollRectTransform;
    private VerticalLayoutGroup _contentLayout;

    public void InitScroll(List<PostcardCollectionData> postcards)
    {
        _scrollListData = postcards;
        Init();
        // Vector2.up is the top of a ScrollRect's normalized position range.
        ScrollMoved(Vector2.up);
    }

    public void DeInitList()
    {
        _scrollListData = new List<PostcardCollectionData>();
        InitializeElements(0, 0);
    }

    protected override float GetScrollAreaSize()
    {
        if (_scrollRectTransform == null)
        {
            _scrollRectTransform = _scrollRect.transform as RectTransform;
        }
        if (_scrollLayoutElement == null)
        {
            _scrollLayoutElement = _scrollRect.GetComponent<LayoutElement>();
        }

        // Before layout has run, the rect height can be 0, so the LayoutElement's preferred height
        // is used instead; the int cast also treats heights below 1 as 0.
        var scrollHeight = (int)_scrollRectTransform.rect.height != 0 ? _scrollRectTransform.rect.height : _scrollLayoutElement.preferredHeight;
        return scrollHeight;
    }

    protected override float GetContentSize()
    {
        if (_contentLayout == null)
        {
            _contentLayout = _scrollRect.content.GetComponent<VerticalLayoutGroup>();
        }

        // Content height is element size times element count; the cached VerticalLayoutGroup's
        // spacing and padding are not added.
        return ElementSize * _totalNumElements;
    }
}
