using UnityEngine;

/// <summary>
/// Shows the "on" objects and hides the "off" objects, or the reverse.
/// </summary>
public class GroupSwitcher : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _onObjects = new GameObject[0];

    [SerializeField]
    private GameObject[] _offObjects = new GameObject[0];

    public bool IsOn { get; private set; }

    public void Switch(bool isOn)
    {
        IsOn = isOn;
        foreach (GameObject item in _onObjects)
        {
            if (item != null) item.SetActive(isOn);
        }

        foreach (GameObject item in _offObjects)
        {
            if (item != null) item.SetActive(!isOn);
        }
    }
}
