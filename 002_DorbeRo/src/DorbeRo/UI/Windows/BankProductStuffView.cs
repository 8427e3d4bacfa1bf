/*
 * One reward row inside a bundle card, showing an icon sprite and a quantity label that the bundle
 * mediator sets through Init.
 */
using Base.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.UI.Windows
{
    public class BankProductStuffView : MonoBehaviour
    {
        [SerializeField]
        protected ImageOverride _icon;

        [SerializeField]
        protected TextOverride _text;

        public void Init(AsyncSprite sprite, string text)
        {
            _icon.AsyncSprite = sprite;
            _text.text = text;
        }
    }
}
