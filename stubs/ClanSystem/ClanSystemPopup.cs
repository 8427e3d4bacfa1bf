// Stand-in for the clan system's popup (the clan pages the clan window hosts): Show brings it up.
using UnityEngine;

public class ClanSystemPopup : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }
}
