/*
 * Shows one row element per postcard collection by reusing pooled PostcardsRowElement instances.
 * Binding copies the data, hides every pooled element, grows the pool to the row count, and then
 * activates and sets up the first N elements. Surplus pooled elements stay hidden and are kept for
 * later binds.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class PostcardOptimizedRowsList : MonoBehaviour
{
    [SerializeField] private Transform _itemsRoot;
    [SerializeField] private GameObject _itemPrototype;

    private readonly List<PostcardCollectionData> _rowsData = new List<PostcardCollectionData>();
    private readonly List<PostcardsRowElement> _elementsPool = new List<PostcardsRowElement>();

    public void BindRowsData(IEnumerable<PostcardCollectionData> rowsData)
    {
        _rowsData.Clear();
        _rowsData.AddRange(rowsData);

        ClearElements();
        AlignItemsPoolByItemsCount();

        // Each element gets its index plus the whole list and reads its own entry from it.
        for (int i = 0; i < _rowsData.Count; i++)
        {
            _elementsPool[i].gameObject.SetActive(true);
            _elementsPool[i].Setup(i, _rowsData);
        }
    }

    private void ClearElements()
    {
        foreach (var element in _elementsPool)
        {
            element.gameObject.SetActive(false);
        }
    }

    private void AlignItemsPoolByItemsCount()
    {
        while (_elementsPool.Count < _rowsData.Count)
        {
            _elementsPool.Add(CreateItem());
        }
    }

    private PostcardsRowElement CreateItem()
    {
        var result = Instantiate(_itemPrototype);
        // Passing false keeps the prototype's local layout values under the new parent.
        result.transform.SetParent(_itemsRoot, false);
        result.SetActive(false);

        return result.GetComponent<PostcardsRowElement>();
    }
}
