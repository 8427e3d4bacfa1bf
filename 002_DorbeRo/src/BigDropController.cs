/*
 * Tracks big drop pieces, clears their path and releases them when they land. CanFallDownElement
 * removes clear base cells in the two columns from row x-2 toward 0 below each anchor, then
 * unlocks every registered behaviour. Each behaviour's EndStep event runs OnEndStep, which handles
 * a piece whose anchor has reached an end position. It scores the piece, unregisters the
 * behaviours in its 2x2 footprint and passes those cells to fieldController.Step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DorbeRo.Match2;

public class BigDropController
{
	private List<IBigDropElement> _behaviour;
	/// <summary>
	/// A cell whose sub contains this text is a piece's anchor part.
	/// </summary>
	private readonly string BIG_DROP_ELEMENT = DorbeRo.Match2.EnumsGame.MultiCellType.BigDropElement + "_" + 0;

	public BigDropController()
	{
		_behaviour = new List<IBigDropElement>();
	}

	public void AddCell(TelreVex.MagicBakery.CellController cellControl)
	{
		// The base element must carry an IBigDropElement component. Its EndStep is unsubscribed in
		// OnEndStep once the piece lands.
		var be = cellControl.baseElement.GetComponent<IBigDropElement>();
		be.EndStep += OnEndStep;
		_behaviour.Add(be);
	}

	public bool CanFallDownElement()
	{
		var canDrop   = false;
		var clearCell = FindClearCells();

		// Each found cell is destroyed and removed, then all behaviours are unlocked. If no cells
		// are found, nothing changes and the method returns false.
		if (!ListOptions.IsNullOrEmpty(clearCell))
		{
			for (int j = 0; j < clearCell.Count; j++)
			{
				MatchManager.Instance.DestroyItem(clearCell[j], 0, true, 0.0f, string.Empty);
				MatchManager.Instance.RemoveCell(clearCell[j]);
			}

			SetActiveToMove(true);

			canDrop = true;
		}

		return canDrop;
	}

	public void SetActiveToMove(bool isCanFall)
	{
		_behaviour.ForEach(x => { x.Element.isStateElement = !isCanFall; });		
	}

	private List<TelreVex.MagicBakery.CellController> FindClearCells()
	{
		var elementCells = new List<TelreVex.MagicBakery.CellController>();
		var findElement  = new List<TelreVex.MagicBakery.CellController>();

		foreach (TelreVex.MagicBakery.CellController cell in MatchManager.Instance.cells)
		{
			if (cell != null && cell.baseElement != null)
			{
				if (cell.baseElement.typeElement != null)
				{
					if (!string.IsNullOrEmpty(cell.baseElement.typeElement.sub))
					{
						if (cell.baseElement.typeElement.sub.Contains(BIG_DROP_ELEMENT)) 
						{
							elementCells.Add(cell);
						}
					}
				}
			}
		}

		// A piece covers rows x and x-1 and columns y and y-1 of its anchor, so the scan starts at
		// row x-2. It stops at the first pair that is not clear or empty; for anchor (5,3) it
		// checks (3,3)/(3,2), then (2,3)/(2,2), and so on.
		for (int i = 0; i < elementCells.Count; i++)
		{
			for (int j = elementCells[i].matrixPosition.x - 2; j >= 0; j--)
			{
				TelreVex.MagicBakery.CellController cell  = ListOptions.GetCellWithMatrix(MatchManager.Instance.cells, new Matrix(j, elementCells[i].matrixPosition.y));
				TelreVex.MagicBakery.CellController cell1 = ListOptions.GetCellWithMatrix(MatchManager.Instance.cells, new Matrix(j, elementCells[i].matrixPosition.y - 1));

				if (cell != null && cell1 != null)
				{
					if (cell.isClearBaseCell || cell.isEmptyCell)
					{
						if (cell1.isClearBaseCell || cell1.isEmptyCell)
						{
							if (cell.isClearBaseCell)
							{
								findElement.Add(cell);
							}

							if (cell1.isClearBaseCell)
							{
								findElement.Add(cell1);
							}

							continue;
						}
					}

					break;
				}
			}
		}

		return findElement;
	}

	private void OnEndStep()
	{		
		var cells = new List<TelreVex.MagicBakery.CellController>();

		foreach (var beh in _behaviour)
		{
			if (beh.Index == 0)
			{
				// A non-zero x and y keep the x-1 and y-1 positions read below from going
				// negative.
				if (beh.matrix.x != 0)
				{
					if (beh.matrix.y != 0)
					{
						if (IsEndPosition(beh.matrix))
						{
							var cell = ListOptions.GetCellWithMatrix(MatchManager.Instance.cells, beh.matrix);

							if (!cell.isFreeCell)
							{
								TelreVex.MagicBakery.ScoreManager.Instance.SetScore(cell);
							}

							var cell1 = ListOptions.GetCellWithMatrix(MatchManager.Instance.cells, new Matrix(beh.matrix.x, beh.matrix.y - 1));
							var cell2 = ListOptions.GetCellWithMatrix(MatchManager.Instance.cells, new Matrix(beh.matrix.x - 1, beh.matrix.y));
							var cell3 = ListOptions.GetCellWithMatrix(MatchManager.Instance.cells, new Matrix(beh.matrix.x - 1, beh.matrix.y - 1));

							cells.Add(cell);
							cells.Add(cell1);
							cells.Add(cell2);
							cells.Add(cell3);


							// Flagged behaviours are removed only after the loop, so _behaviour is
							// not changed while it is being enumerated.
							foreach (var bh in _behaviour)
							{
								if (bh.Element == cell.baseElement || bh.Element == cell1.baseElement || bh.Element == cell2.baseElement || bh.Element == cell3.baseElement)
								{
									bh.Element.isStateElement = false;
									bh.EndStep -= OnEndStep;
									bh.isRemoved = true;
								}
							}
						}
					}	
				}				
			}
		}

		if (!ListOptions.IsNullOrEmpty(cells))
		{
			_behaviour.RemoveAll(x => x.isRemoved);
			MatchManager.Instance.fieldController.Step(cells, true, true);
		}
	}

	/// <summary>
	/// Returns true when an end entry shares the anchor's y and has x of at least matrix.x - 1. For
	/// example, anchor (6,4) matches entry (5,4).
	/// </summary>
	private bool IsEndPosition(Matrix matrix)
	{
		bool isAny = false;

		if (MatchManager.Instance.LevelConfigMediator.EndDropMultiCell != null)
		{
			isAny = MatchManager.Instance.LevelConfigMediator.EndDropMultiCell.Any(x => x.matrix.x >= matrix.x - 1 && x.matrix.y == matrix.y);
		}

		return isAny;
	}
}
