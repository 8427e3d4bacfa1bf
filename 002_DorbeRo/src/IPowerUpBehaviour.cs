/*
 * Power-up contract that picks, from a cell list, the cells to remove around a matrix position.
 */
using TelreVex.MagicBakery;
using System.Collections.Generic;
using UnityEngine;
using DorbeRo.Match2;

public interface IPowerUpBehaviour
{
    List<CellController> GetCellsToRemove(Matrix matrixPosition, List<CellController> cells);
}
