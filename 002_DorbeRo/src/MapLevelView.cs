/*
 * Copies the caption string into the text label once, at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapLevelView : MonoBehaviour
{
    public Text txtName;
    public string caption;

    void Start()
    {
        txtName.text = caption;
    }
}
