// Stand-in for TMPro.TMP_Dropdown (TextMesh Pro): the shared dropdown (DropdownBase) with its caption in a TMP_Text.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : DropdownBase<TMP_Text>
    {
        protected override void ShowText(TMP_Text component, string text) => component.text = text;
    }
}
