/*
 * Works out which board cells a power-up, or a pair of combined power-ups, affects. Each pattern
 * method builds a list of Matrix positions and hands it to GetCells, which looks the positions up
 * in MatchManager.Instance.cells, drops cells that cannot be hit and sets isFreeCell on the ones
 * it returns. Combination methods merge several patterns and remove repeats with Distinct.
 * GetSplitPowerUps sorts power-ups into colorBomb, bomb, line order, which is the order
 * GetElementsToDestroy's pair cases expect.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using DorbeRo.Match2;
using TelreVex.MagicBakery;

public static class ActivatePowerUp
{
	#region GetCellActivate

	/// <summary>
	/// Covers every x from 0 to 8 at the origin's y, with the origin listed first. For origin (4,2)
	/// the list is (4,2), then (0,2)…(8,2) without a second (4,2).
	/// </summary>
	public static List<CellController> GetCellActivateLineVert(Matrix matrixPos)
	{
		List<Matrix> matrix = new List<Matrix>();
		matrix.Add(matrixPos);

		for (int j = 0; j < 9; j++)
		{
			if (j != matrixPos.x)
			{
				matrix.Add(new Matrix(j, matrixPos.y));
			}
		}

		return GetCells(matrix);
	}

	/// <summary>
	/// Same as GetCellActivateLineVert with the roles swapped: x stays fixed and y runs from 0 to
	/// 8.
	/// </summary>
	public static List<CellController> GetCellActivateLineHor(Matrix matrixPos)
	{
		List<Matrix> matrix = new List<Matrix>();
		matrix.Add(matrixPos);

		for (int j = 0; j < 9; j++)
		{
			if (j != matrixPos.y)
			{
				matrix.Add(new Matrix(matrixPos.x, j));
			}
		}

		return GetCells(matrix);
	}

	/// <summary>
	/// Covers the 3x3 block centred on the origin, origin first. GetCells drops any position that
	/// matches no cell through its null check.
	/// </summary>
	public static List<CellController> GetCellActivateBomb(Matrix matrixPos)
	{
		return GetCells(new List<Matrix>()
		{
			new Matrix(matrixPos.x, matrixPos.y),
			new Matrix(matrixPos.x - 1, matrixPos.y),
			new Matrix(matrixPos.x + 1, matrixPos.y),
			new Matrix(matrixPos.x, matrixPos.y + 1),
			new Matrix(matrixPos.x - 1, matrixPos.y + 1),
			new Matrix(matrixPos.x + 1, matrixPos.y + 1),
			new Matrix(matrixPos.x, matrixPos.y - 1),
			new Matrix(matrixPos.x - 1, matrixPos.y - 1),
			new Matrix(matrixPos.x + 1, matrixPos.y - 1)
		});
	}

	public static List<CellController> GetCellActivateColorBomb(Matrix matrixPos)
	{
		List<Matrix> mx = new List<Matrix>();
		// The origin is marked free before GetCells runs, so when the loop below lists it again,
		// GetCells skips that second copy. If the origin is empty, the first matching coloured
		// cell becomes matrix[0] instead.
		CellController _nears = ListOptions.GetCellWithMatrix(MatchManager.Instance.cells, matrixPos);

		if (_nears != null)
		{
			if (!_nears.isEmptyCell)
			{
				_nears.isFreeCell = true;
				mx.Add(_nears.matrixPosition);
			}
		}

		var type = _nears.baseElement.typeElement.color;

		foreach (CellController el in MatchManager.Instance.cells)
		{
			// Colours match by substring containment, and any cell whose type contains "booster"
			// is left out.
			if (el.baseElement.typeElement.color.Contains(type) && !el.baseElement.typeElement.type.Contains("booster"))
			{
				mx.Add(el.matrixPosition);
			}
		}

		return GetCells(mx);
	}

	/// <summary>
	/// Works like GetCellActivateColorBomb, but only collects cells whose type is exactly "cell".
	/// </summary>
	public static List<CellController> GetCellActivateBoxOfSoda(Matrix matrixPos)
	{
		List<Matrix> mx = new List<Matrix>();
		CellController _nears = ListOptions.GetCellWithMatrix(MatchManager.Instance.cells, matrixPos);

		if (_nears != null)
		{
			if (!_nears.isEmptyCell)
			{
				_nears.isFreeCell = true;
				mx.Add(_nears.matrixPosition);
			}
        }

        var type = _nears.baseElement.typeElement.color;

		foreach (CellController el in MatchManager.Instance.cells)
		{
			if (el.baseElement.typeElement.color.Contains(type) && el.baseElement.typeElement.type == "cell")
			{
				mx.Add(el.matrixPosition);
			}
		}

		return GetCells(mx);
	}

	/// <summary>
	/// Selects the same cells as GetCellActivateColorBomb.
	/// </summary>
	public static List<CellController> GetCellActivateColorMagnet(Matrix matrixPos)
	{
		List<Matrix> mx = new List<Matrix>();
		CellController _nears = ListOptions.GetCellWithMatrix(MatchManager.Instance.cells, matrixPos);
	
		if (_nears != null)
		{
			if (!_nears.isEmptyCell)
			{
				_nears.isFreeCell = true;
				mx.Add(_nears.matrixPosition);
			}
		}

		var type = _nears.baseElement.typeElement.color;

		foreach (CellController el in MatchManager.Instance.cells)
		{
			if (el.baseElement.typeElement.color.Contains(type) && !el.baseElement.typeElement.type.Contains("booster"))
			{
				mx.Add(el.matrixPosition);
			}
		}

		return GetCells(mx);
	}

	#endregion GetCellActivate

	#region Buff 

	/// <summary>
	/// Joins the row and the column through the origin. Both lists contain the origin, so Distinct
	/// removes the extra copy.
	/// </summary>
	public static List<CellController> GetCellActivateLineToLine(Matrix matrixPos)
	{
		List<CellController> powerUps = new List<CellController>();
		powerUps = GetCellActivateLineVert(matrixPos);
		powerUps.AddRange(GetCellActivateLineHor(matrixPos));
		powerUps = powerUps.Distinct().ToList();
		
		return powerUps;
	}

	/// <summary>
	/// Covers three rows and three columns centred on the origin. In the column pass, GetCells
	/// skips cells the row pass already freed, except each line's first entry and cells kept
	/// non-free by NeedToSumPowerUpEffect.
	/// </summary>
	public static List<CellController> GetCellActivateLineToBomb(Matrix matrixPos)
	{
		List<CellController> powerUps = new List<CellController>();
		powerUps.AddRange(GetCellActivateRollerPinHorisontal(matrixPos));
		powerUps.AddRange(GetCellActivateRollerPinVertical(matrixPos));
		powerUps = powerUps.Distinct().ToList();

		return powerUps;
	}

	public static List<CellController> GetCellActivateRollerPinHorisontal(Matrix matrixPos)
	{
		List<CellController> powerUpsElement = new List<CellController>();
		powerUpsElement = GetCellActivateLineHor(matrixPos);

		// A neighbouring line is added only if its index stays within 0 to 8, so at an edge just
		// two lines are returned. The result can hold repeats, which callers remove.
		if (matrixPos.x + 1 < 9)
		{
			powerUpsElement.AddRange(GetCellActivateLineHor(new Matrix(matrixPos.x + 1, matrixPos.y)));
		}

		if (matrixPos.x - 1 >= 0)
		{
			powerUpsElement.AddRange(GetCellActivateLineHor(new Matrix(matrixPos.x - 1, matrixPos.y)));
		}

		return powerUpsElement;
	}

	public static List<CellController> GetCellActivateRollerPinVertical(Matrix matrixPos)
	{
		List<CellController> powerUpsElement = new List<CellController>();
		powerUpsElement = GetCellActivateLineVert(matrixPos);

		if (matrixPos.y - 1 >= 0)
		{
			powerUpsElement.AddRange(GetCellActivateLineVert(new Matrix(matrixPos.x, matrixPos.y - 1)));
		}

		if (matrixPos.y + 1 < 9)
		{
			powerUpsElement.AddRange(GetCellActivateLineVert(new Matrix(matrixPos.x, matrixPos.y + 1)));
		}

		return powerUpsElement;
	}

	public static List<CellController> GetCellActivateBombToBomb(Matrix matrixPos)
	{
		List<Matrix> mx = new List<Matrix>();
		// Covers a 7x7 square of 49 positions; for origin (4,4) that is (1,1)…(7,7). The corner,
		// not the origin, becomes matrix[0] and gets GetCells' first-entry handling.
		var startMatrix = new Matrix(matrixPos.x - 3, matrixPos.y - 3);
		for (int i = 0; i < 7; i++)
		{
			for (int j = 0; j < 7; j++)
			{
				mx.Add(new Matrix(startMatrix.x + i, startMatrix.y + j));
			}
		}

		return GetCells(mx);
	}

	/// <summary>
	/// Lists every cell on the board, so matrixPos is not used. GetCells reads matrix[0], so the
	/// cells list must not be empty.
	/// </summary>
	public static List<CellController> GetCellActivateColorBombToColorBomb(Matrix matrixPos)
	{
		List<Matrix> mx = new List<Matrix>();

		for (int i = 0; i < MatchManager.Instance.cells.Count; i++)
		{
			mx.Add(MatchManager.Instance.cells[i].matrixPosition);
		}

		return GetCells(mx);
	}
	#endregion Buff

	#region PrivateMethod

	/// <summary>
	/// The first entry skips the free, wait-to-remove and destroying checks, so a caller can mark
	/// it free beforehand. It still needs to exist, be non-empty, and have a top element if it is a
	/// goal. Later entries must also pass those checks. A clear-base cell is taken only if it has
	/// no top element or a clickable one.
	/// </summary>
	private static List<CellController> GetCells(List<Matrix> matrix)
	{
		List<CellController> powerUps = new List<CellController>();
        CellController _first = ListOptions.GetCellWithMatrix(MatchManager.Instance.cells, matrix[0]);

		if (_first != null)
		{
			if (!_first.isEmptyCell)
			{
				if (!_first.isGoal || (_first.topElement != null))
				{
					_first.isFreeCell = true;
					powerUps.Add(_first);
				}
			}
		}

		for (int i = 1; i < matrix.Count; i++)
		{
            CellController _cell = ListOptions.GetCellWithMatrix(MatchManager.Instance.cells, matrix[i]);

			if (_cell != null)
			{
				if (!_cell.isEmptyCell && !_cell.isWaitToRemove && !_cell.isFreeCell && !_cell.isDestroing)
				{
					if (_cell.topElement != null || _cell.isGoal == false)
					{
                        if (!_cell.isClearBaseCell || _cell.topElement == null || _cell.topElement.isTopClikableElement)
						{
							// Multi-hit cells stay non-free, so a later pattern in the same
							// activation can take them again. All other cells become free, so any
							// later repeat of them in this list is skipped.
							if (NeedToSumPowerUpEffect(_cell))
							{
								_cell.isFreeCell = false;
							}
							else
							{
								_cell.isFreeCell = true;
							}
							
							powerUps.Add(_cell);
						}
					}
				}
			}
		}

		return powerUps;
	}

	/// <summary>
	/// Returns true for the four Brick subtypes, ColorEgg, any sub containing SpongeCake or Pearl,
	/// and the multiCells type.
	/// </summary>
	private static bool NeedToSumPowerUpEffect(CellController cellToCheck)
	{
		if (cellToCheck.baseElement.typeElement.sub.Equals("Brick_1") || cellToCheck.baseElement.typeElement.sub.Equals("Brick_2")
			|| cellToCheck.baseElement.typeElement.sub.Equals("Brick_3") || cellToCheck.baseElement.typeElement.sub.Equals("Brick_4") ||
			cellToCheck.baseElement.typeElement.type.Equals("multiCells") ||
			cellToCheck.baseElement.typeElement.sub.Equals("ColorEgg") ||
			cellToCheck.baseElement.typeElement.sub.Contains("SpongeCake") ||
			cellToCheck.baseElement.typeElement.sub.Contains("Pearl"))
		{
			return true;
		}

		return false;
	}

	#endregion PrivateMethod

	#region Split
	/// <summary>
	/// With two or more cells, returns the colorBomb ones first, then exact "bomb", then "line"
	/// ones, and drops any other subtype. For example, [line, bomb] becomes [bomb, line]. Shorter
	/// lists come back unchanged.
	/// </summary>
	public static List<CellController> GetSplitPowerUps(List<CellController> splitPowerUp)
	{
		if (splitPowerUp.Count >= 2)
		{
			List<CellController> tempCell = new List<CellController>();
			List<CellController> multyElement = splitPowerUp.FindAll(x => x.baseElement.typeElement.sub.Contains("colorBomb"));
			List<CellController> bombElement = splitPowerUp.FindAll(x => x.baseElement.typeElement.sub == "bomb");
			List<CellController> lineElement = splitPowerUp.FindAll(x => x.baseElement.typeElement.sub.Contains("line"));

			tempCell.AddRange(multyElement);
			tempCell.AddRange(bombElement);
			tempCell.AddRange(lineElement);

			return tempCell;
		}

		return splitPowerUp;
	}

	/// <summary>
	/// Needs at least two cells in GetSplitPowerUps order and matches the first two against six
	/// pair cases. numPowerUp is 7 for colorBomb plus bomb, 5 for colorBomb plus line, and 0
	/// otherwise.
	/// </summary>
	public static List<CellController> GetElementsToDestroy(List<CellController> splitPowerUp, Matrix matrixPos, out int numPowerUp)
	{
		List<CellController> currentPowerUps = new List<CellController>();
		numPowerUp = 0;
		if (splitPowerUp[0].baseElement.typeElement.sub.Contains("colorBomb") && splitPowerUp[1].baseElement.typeElement.sub.Contains("colorBomb"))
		{
			currentPowerUps = GetCellActivateColorBombToColorBomb(matrixPos);
		}
		else if (splitPowerUp[0].baseElement.typeElement.sub.Contains("colorBomb") && splitPowerUp[1].baseElement.typeElement.sub == "bomb")
		{
			currentPowerUps = GetCellActivateColorBomb(splitPowerUp[0].matrixPosition);
			// Finds the partner power-up's cell by exact position and adds it to the colour
			// pattern.
			currentPowerUps.Add(MatchManager.Instance.cells.Find(x => x.matrixPosition.x == splitPowerUp[1].matrixPosition.x && x.matrixPosition.y == splitPowerUp[1].matrixPosition.y));
			numPowerUp = 7;
		}
		else if (splitPowerUp[0].baseElement.typeElement.sub.Contains("colorBomb") && splitPowerUp[1].baseElement.typeElement.sub.Contains("line"))
		{
			currentPowerUps = GetCellActivateColorBomb(splitPowerUp[0].matrixPosition);
			currentPowerUps.Add(MatchManager.Instance.cells.Find(x => x.matrixPosition.x == splitPowerUp[1].matrixPosition.x && x.matrixPosition.y == splitPowerUp[1].matrixPosition.y));
			numPowerUp = 5;
		}
		else if (splitPowerUp[0].baseElement.typeElement.sub == "bomb" && splitPowerUp[1].baseElement.typeElement.sub == "bomb")
		{
			currentPowerUps = GetCellActivateBombToBomb(splitPowerUp[0].matrixPosition);
		}
		else if (splitPowerUp[0].baseElement.typeElement.sub == "bomb" && splitPowerUp[1].baseElement.typeElement.sub.Contains("line")) //RollerPin
		{
			currentPowerUps = GetCellActivateLineToBomb(matrixPos);
		}
		else if (splitPowerUp[0].baseElement.typeElement.sub.Contains("line") && splitPowerUp[1].baseElement.typeElement.sub.Contains("line"))
		{
			currentPowerUps = GetCellActivateLineToLine(splitPowerUp[0].matrixPosition);
		}

		// The combined power-ups themselves are always added, and Distinct removes any already in
		// the pattern. If no case matched, only the input cells are returned.
		currentPowerUps.AddRange(splitPowerUp);
		currentPowerUps = currentPowerUps.Distinct().ToList();

		return currentPowerUps;
	}
	#endregion Split
}
