/*
 * Fills four serialized caption labels with localized text once the component starts, looking up a
 * fixed key per label in the Clubs locale category.
 */
using UnityEngine;
using TMPro;
using DorbeRo.Managers;
using ClanSystem;
    
public class UIClanPageHiddenHotleTutorial : MonoBehaviour
{
    /// <summary>
    /// All four labels must be assigned in the Inspector, since Localize dereferences each one
    /// without a null check.
    /// </summary>
    [SerializeField] TextMeshProUGUI _textCaption_1;
    [SerializeField] TextMeshProUGUI _textCaption_2;
    [SerializeField] TextMeshProUGUI _textCaption_3;
    [SerializeField] TextMeshProUGUI _textCaption_4;
    
    void Start()
    {
        Localize();
    }
    
    protected void Localize()
    {
        _textCaption_1.text = "club_30".Localize(LocalesCategory.Clubs);
        _textCaption_2.text = "club_49".Localize(LocalesCategory.Clubs);
        _textCaption_3.text = "club_123".Localize(LocalesCategory.Clubs);
        _textCaption_4.text = "club_22".Localize(LocalesCategory.Clubs);
    }
}
