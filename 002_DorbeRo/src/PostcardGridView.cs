/*
 * The master pane of a master-detail layout, listing postcard collections as rows in a scrolling
 * list and toggling its scrollbar with visibility.
 */
using System.Collections.Generic;
using UnityEngine;

public class PostcardGridView : MonoBehaviour, IMasterDetailContent
{
    [SerializeField] PostcardOptimizedRowsList _postcardRowsList;
    [SerializeField] private GameObject _scrollBar;

    public MasterDetailViewStates State => MasterDetailViewStates.Master;
    public IMasterDetailView RootView { get; set; }

    public IEnumerable<PostcardCollectionData> Postcards { get; set; }
    
    /// <summary>
    /// Binds the rows at once even while hidden; Show binds the same data again.
    /// </summary>
    public void SetPostcards(IEnumerable<PostcardCollectionData> postcards) 
    {
        Postcards = postcards;
        _postcardRowsList.BindRowsData(Postcards);
    }

    public bool IsShown { get; private set; }
    
    public void Show()
    {
        // Repeated Show calls return early, so the rebind and the window-open analytics event
        // happen once per hide and show cycle.
        if (IsShown)
        {
            return;
        }
        
        IsShown = true;
        _scrollBar.SetActive(true);

        if (Postcards != null)
        {
            _postcardRowsList.BindRowsData(Postcards);
        }
        
        string eventName = AnalyticsConstantEvents.Locations.PostcardChest.ToString();
        AnalyticService.WindowOpen(eventName, string.Empty);
    }

    public void Hide()
    {
        if (!IsShown)
        {
            return;
        }
            
        IsShown = false;
        _scrollBar.SetActive(false);
    }
}
