/*
 * Draws the decorative frame behind the playing field. Initialize makes a "Border" object under
 * the scene's Match2Container, and every sprite built later is parented to it, so Dispose can
 * remove the whole frame by destroying that one object. CreateBorderField lays a "tile5"
 * background sprite on each occupied cell and then calls CrateField. CrateField checks each cell's
 * neighbours in the same list and adds corner, edge and inner-corner pieces through CreateBorder.
 * Grid y grows downward on screen, because positions use -y, so y - 1 is the row above.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match2.Services
{
	public class FieldBoarderServices : BaseService
	{
		/// <summary>
		/// Root of all frame sprites; set in Initialize and destroyed together with its children in
		/// Dispose.
		/// </summary>
		private Transform _parent;

		public FieldBoarderServices()
		{
		}

		protected override void Initialize()
		{
			base.Initialize();

			// GameObject.Find only returns active objects, so an active object named
			// Match2Container must exist or the .gameObject access throws.
			Transform match2Container = GameObject.Find("Match2Container").gameObject.transform; //container
			GameObject newObject = new GameObject();
			newObject.name = "Border";
			newObject.transform.SetParent(match2Container);
			_parent = newObject.gameObject.transform;
		}

		public override void Dispose()
		{
			// Destroying the root also destroys every tile and border piece parented under it;
			// this needs Initialize to have run, since _parent is otherwise null.
			UnityEngine.Object.Destroy(_parent.gameObject);
		}

		/// <summary>
		/// Each entry's Busy holds a cell's grid coordinates; the same list drives both the
		/// background tiles here and the neighbour checks in CrateField.
		/// </summary>
		public void CreateBorderField(List<ItemEntityService.ListBusy> _busy)
		{
			GameBoardComponent gameBoard = _contexts.game.gameBoard;
			foreach (var v in _busy)
			{
				GameObject newObject = new GameObject();
				newObject.name = v.Busy.x + "_" + v.Busy.y;
				newObject.transform.SetParent(_parent);
				SpriteRenderer sprite = newObject.AddComponent<SpriteRenderer>();
				sprite.sprite = _services.Sprite.GetSprite("tile5");
				// A sorting order of -500 keeps tile and border sprites drawn behind sprites left
				// at higher orders.
				sprite.sortingOrder = -500;
				
			    // Same grid-to-world formula as GameBoardService.ConvertGridPosToView: with
			    // WidthItem 1, HeightItem 1 and LeftUpPosField (-3, 4), cell (2, 3) lands at (-1,
			    // 1).
			    newObject.transform.position = new Vector3(v.Busy.x * gameBoard.WidthItem + gameBoard.LeftUpPosField.x,-v.Busy.y * gameBoard.HeightItem + gameBoard.LeftUpPosField.y);
			}
			CrateField(_busy);
		}

		/// <summary>
		/// Places the named sprite at the cell's world position shifted by deltaPos, and returns
		/// the object so callers can mirror or rotate it. deltaPos is in world units and is not
		/// scaled by WidthItem or HeightItem. The object is named after its cell, so several pieces
		/// for one cell share a name.
		/// </summary>
		private GameObject CreateBorder(string name, ItemEntityService.ListBusy v, Vector2 deltaPos)
		{
			GameBoardComponent gameBoard = _contexts.game.gameBoard;
			GameObject newObject = new GameObject();
			newObject.name = v.Busy.x + "_" + v.Busy.y;
			newObject.transform.SetParent(_parent);
			SpriteRenderer sprite = newObject.AddComponent<SpriteRenderer>();
			sprite.sprite = _services.Sprite.GetSprite(name);
			sprite.sortingOrder = -500;
			
			Vector3 pos = new Vector3(v.Busy.x * gameBoard.WidthItem + gameBoard.LeftUpPosField.x,-v.Busy.y * gameBoard.HeightItem + gameBoard.LeftUpPosField.y);
			newObject.transform.position = new Vector3(pos.x + deltaPos.x,pos.y + deltaPos.y);

			return newObject;
		}

		/// <summary>
		/// Every check below is independent, so one cell can get several pieces; a lone cell (0, 0)
		/// gets only the four tile1 corners, since every other check needs a neighbour. Each Find
		/// scans the whole list and yields null for a missing cell, so the work grows with the
		/// square of the cell count.
		/// </summary>
		public void CrateField(List<ItemEntityService.ListBusy> _busy)
		{
			foreach (var v in _busy)
			{
				var newItem = _busy.Find(x => x.Busy == new Vector2(v.Busy.x - 1, v.Busy.y));
				var newItem1 = _busy.Find(x => x.Busy == new Vector2(v.Busy.x, v.Busy.y - 1));
				// Left and above both empty: outer corner at the cell's upper-left.
				if (newItem == null && newItem1 == null)
				{
					CreateBorder("tile1", v, new Vector2(-0.37f, 0.435f));
				}
				
				newItem = _busy.Find(x => x.Busy == new Vector2(v.Busy.x - 1, v.Busy.y));
				var newItem2 =_busy.Find(x => x.Busy == new Vector2(v.Busy.x - 1, v.Busy.y + 1));
				newItem1 = _busy.Find(x => x.Busy == new Vector2(v.Busy.x, v.Busy.y + 1));
				// Left empty, cell below present and below-left empty: tile7 on the left side
				// toward the cell below.
				if (newItem == null && newItem1 != null && newItem2 == null)
				{
					var border = CreateBorder("tile7", v, new Vector2(-0.695f, -0.6f));
				}

				newItem = _busy.Find(x => x.Busy == new Vector2(v.Busy.x + 1, v.Busy.y));
				newItem1 = _busy.Find(x => x.Busy == new Vector2(v.Busy.x, v.Busy.y + 1));
				newItem2 = _busy.Find(x => x.Busy == new Vector2(v.Busy.x + 1, v.Busy.y + 1));
				// Mirror of the previous case on the right side; the x scale of -1 flips the
				// sprite and 0.818 shrinks it vertically.
				if (newItem == null && newItem1 != null && newItem2 == null)
				{
					var border = CreateBorder("tile7", v, new Vector2(0.695f, -0.63f));
					border.transform.localScale = new Vector3(-1,0.818f,1);
				}

				newItem = _busy.Find(x => x.Busy == new Vector2(v.Busy.x, v.Busy.y - 1));
				newItem1 = _busy.Find(x => x.Busy == new Vector2(v.Busy.x + 1, v.Busy.y - 1));
				newItem2 = _busy.Find(x => x.Busy == new Vector2(v.Busy.x + 1, v.Busy.y));
				// Above and above-right empty with a right neighbour present: tile3 along the top
				// between this cell and the one to its right.
				if (newItem == null && newItem1 == null && newItem2 != null)
				{
					CreateBorder("tile3", v, new Vector2(0.64f,0.75f));
				}

				newItem = _busy.Find(x => x.Busy == new Vector2(v.Busy.x, v.Busy.y + 1));
				newItem2 = _busy.Find(x => x.Busy == new Vector2(v.Busy.x + 1, v.Busy.y));
				newItem1 = _busy.Find(x => x.Busy == new Vector2(v.Busy.x + 1, v.Busy.y + 1));
				// Same case along the bottom; the 180 degree rotation turns the top piece upside
				// down.
				if (newItem == null && newItem2 != null && newItem1 == null)
				{
					var border = CreateBorder("tile3", v, new Vector2(0.64f,-0.75f));
					border.transform.rotation = Quaternion.Euler(new Vector3(0,0,180));
				}

				newItem = _busy.Find(x => x.Busy == new Vector2(v.Busy.x + 1, v.Busy.y));
				newItem1 = _busy.Find(x => x.Busy == new Vector2(v.Busy.x, v.Busy.y - 1));
				// Right and above empty: the upper-left corner sprite mirrored to the upper-right.
				if (newItem == null && newItem1 == null)
				{
					var border = CreateBorder("tile1", v, new Vector2(0.37f, 0.435f));
					border.transform.localScale = new Vector3(-1, 1, 1);
				}

				newItem = _busy.Find(x => x.Busy == new Vector2(v.Busy.x + 1, v.Busy.y));
				newItem1 = _busy.Find(x => x.Busy == new Vector2(v.Busy.x, v.Busy.y + 1));
				// Right and below empty: rotating the corner by 180 degrees points it to the
				// lower-right.
				if (newItem == null && newItem1 == null)
				{
					var border = CreateBorder("tile1", v, new Vector2(0.37f, -0.435f));
					border.transform.rotation = Quaternion.Euler(new Vector3(0,0,-180));
				}

				newItem = _busy.Find(x => x.Busy == new Vector2(v.Busy.x - 1, v.Busy.y));
				newItem1 = _busy.Find(x => x.Busy == new Vector2(v.Busy.x, v.Busy.y + 1));
				// Left and below empty: mirroring plus a 180 degree rotation gives the lower-left
				// corner.
				if (newItem == null && newItem1 == null)
				{
					var border = CreateBorder("tile1", v, new Vector2(-0.37f, -0.435f));
					border.transform.localScale = new Vector3(-1, 1, 1);
					border.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
				}

				newItem = _busy.Find(x => x.Busy == new Vector2(v.Busy.x - 1, v.Busy.y - 1));
				newItem1 = _busy.Find(x => x.Busy == new Vector2(v.Busy.x, v.Busy.y - 1));
				newItem2 = _busy.Find(x => x.Busy == new Vector2(v.Busy.x - 1, v.Busy.y));
				// Above and left present but the diagonal above-left empty: tile8 fills the inner
				// corner.
				if (newItem == null && newItem1 != null && newItem2 != null)
				{
					var border = CreateBorder("tile8", v, new Vector2(-0.96f, 0.945f));
				}

				newItem = _busy.Find(x => x.Busy == new Vector2(v.Busy.x + 1, v.Busy.y - 1));
				newItem1 = _busy.Find(x => x.Busy == new Vector2(v.Busy.x, v.Busy.y - 1));
				newItem2 = _busy.Find(x => x.Busy == new Vector2(v.Busy.x + 1, v.Busy.y));
				// Inner corner on the upper-right, rotated and flipped to face the other way.
				if (newItem == null && newItem1 != null && newItem2 != null)
				{
					var border = CreateBorder("tile8", v, new Vector2(0.96f, 0.945f));
					border.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
					border.transform.localScale = new Vector3(1,-1,1);
				}

				newItem = _busy.Find(x => x.Busy == new Vector2(v.Busy.x + 1, v.Busy.y));
				newItem1 = _busy.Find(x => x.Busy == new Vector2(v.Busy.x + 1, v.Busy.y - 1));
				// Right empty while the cell above-right is present: tile8 joins this cell's edge
				// to the step above.
				if (newItem == null && newItem1 != null)
				{
					var border = CreateBorder("tile8", v, new Vector2(0.96f, 0.315f));
					border.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
				}

				newItem = _busy.Find(x => x.Busy == new Vector2(v.Busy.x - 1, v.Busy.y));
				newItem1 = _busy.Find(x => x.Busy == new Vector2(v.Busy.x - 1, v.Busy.y - 1));
				// Left-side counterpart of the previous case, mirrored on x.
				if (newItem == null && newItem1 != null)
				{
					var border = CreateBorder("tile8", v, new Vector2(-0.96f, 0.315f));
					border.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
					border.transform.localScale = new Vector3(-1,1,1);
				}
			}
		}
	}
}
