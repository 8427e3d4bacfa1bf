/*
 * Empty subclass of the TextMeshPro dropdown, adding no behaviour.
 */
using UnityEngine.UI;
using TMPro;


public class DropdownOverride : TMP_Dropdown
{
}
