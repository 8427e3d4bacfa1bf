using TelreVex.MagicBakery;
using System;
using UnityEngine;
using DorbeRo.Match2;

public interface IMultiCell
{
    /// <summary>
    /// MatchNearMultiCell passes the multicell and two strings. MultiCellDestroyed passes only the
    /// multicell.
    /// </summary>
    event Action<IMultiCell, string, string> MatchNearMultiCell;
    event Action<IMultiCell> MultiCellDestroyed;

    int maxGradationsCount { get; }

    int currentGradationsCount { get; }

    /// <summary>
    /// Ссылка на обертку над Unity.GameObject данного элемента уровня.
    /// </summary>
    ElementBehaviour element { get; }

    /// <summary>
    /// Матричная позиция элемента уровня.
    /// </summary>
    Matrix location { get; set; }

    /// <summary>
    /// There are separate per-step limits for removals by a cell match and by a booster.
    /// </summary>
    int maxRemovedGradationsOnStepCell { get; }
    int maxRemovedGradationsOnStepBooster { get; }

    int index { get; }

    string[]  matchColors { get; }

    bool groupingCells { get; }

    /// <summary>
    /// Animations for the removed gradations are placed under parentForAnimations.
    /// </summary>
    void ShowRemoveGradation(RectTransform parentForAnimations, int matchedGradationsOnStep);

    void OnRemoveElement();
}
