/*
 * Raises Tap on each click on this element; isActive toggles the Image's raycastTarget, so clicks
 * are ignored while it is false.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using MapCheats = Traveling.UI.Map.Cheats.MapCheatsView;

public class CheaterTrigger : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private MapCheats _mapCheats;
    /// <summary>
    /// The empty default handler lets Tap be raised with no subscribers.
    /// </summary>
    public event Action Tap = () => { };

    private Image _imageTrigger;

    public bool isActive { set => _imageTrigger.raycastTarget = value; }

    private void Awake()
    {
        this._imageTrigger = GetComponent<Image>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        this.Tap();
    }
}
