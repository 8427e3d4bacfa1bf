// Stand-in for UnityEngine.UI.Dropdown (Unity UI): the shared dropdown (DropdownBase) with its caption in a Text.
namespace UnityEngine.UI
{
    public class Dropdown : DropdownBase<Text>
    {
        protected override void ShowText(Text component, string text) => component.text = text;
    }
}
