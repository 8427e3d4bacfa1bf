/*
 * Window view with head, body and footer containers. Each Add method reparents the given object
 * into one container and places it after the existing children.
 */
using UnityEngine;

namespace DorbeRo.UI.Windows
{
  public class BaseLevelWindowView : BaseWindowView
  {
    [SerializeField] private Transform _headContainer;
    [SerializeField] private Transform _bodyContainer;
    [SerializeField] private Transform _footerContainer;

    public void AddHead(GameObject element)
    {
      AddToPanel(element, _headContainer);
    }

    public void AddBody(GameObject element)
    {
      AddToPanel(element, _bodyContainer);
    }

    public void AddFooter(GameObject element)
    {
      AddToPanel(element, _footerContainer);
    }

    protected void AddToPanel(GameObject element, Transform parent)
    {
      // With worldPositionStays false the element keeps its local position, rotation and scale
      // relative to the new parent instead of its world placement.
      element.transform.SetParent(parent, false);
      element.transform.SetAsLastSibling();
    }
  }
}
