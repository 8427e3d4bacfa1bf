using System.Collections.Generic;
using DorbeRo.Match2;

public interface IDropDown
{
    List<DropAnim> dropDownElements { get; set; }
    bool isInit { get; set; }
    TypeName typeElement { get; set; }
    /// <summary>
    /// Written with the full namespace because this file only imports DorbeRo.Match2.
    /// </summary>
    TelreVex.MagicBakery.TypeDropDownElement typeController { get; set; }
    void SetPlaceAppearance();
    void PlayInColumn(int column, bool isLastElement = false);
    bool IsCanGenerateInColumn(int column);
    void ResetBase();
    /// <summary>
    /// The removed cells and their types arrive as two separate lists.
    /// </summary>
    void OnCreateStep(List<TelreVex.MagicBakery.CellController> removeCells, List<TypeName> typeRemoveAfterMatch);
    bool GenerateOnlyOneFromDropDown();
}
