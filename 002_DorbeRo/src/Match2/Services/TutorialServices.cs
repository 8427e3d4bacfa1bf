/*
 * Holds tutorial state: which grid cells may be clicked, and whether a tutorial is active. It also
 * offers lookups for tutorial steps. ClickItemByPosition turns a world touch point into a column
 * and row. When that cell is in the allowed list, it updates the touch entity and notifies the
 * click listener.
 */
using System;
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Match2.Services
{
	public class TutorialServices : BaseService
	{
		/// <summary>
		/// The public OnClikPosition event adds and removes its handlers through this listener.
		/// </summary>
		private OneListener<Vector2> _onClikPosition = new OneListener<Vector2>();
		private List<Vector2> _pos;
		private bool _isActiveTutorial;

		public TutorialServices()
		{
		}


		public bool IsActiveTutorial
		{
			get { return _isActiveTutorial; }
		}

		public event Action<Vector2> OnClikPosition
		{
			add { _onClikPosition.Add(value); }
			remove { _onClikPosition.Remove(value); }
		}

		public override void Dispose()
		{
		}

		public void ClickItemByPosition(Vector2 pos, InputEntity touchEntity)
		{
			// Clicks are ignored until SetPositionForClick supplies a list.
			if (_pos != null)
			{
				// Only the left and top edges are checked, each with half a cell of margin.
				if (pos.x >= (Config.LeftUpPosField.x - Config.WidthCell / 2) &&
				    pos.y <= (Config.LeftUpPosField.y + Config.HeightCell / 2))
				{
					// Column example: left edge 0, item width 1, touch x 2.3 gives (2.3 + 0.5) / 1
					// = 2.8, truncated to 2.
					int x = (int) ((pos.x + _contexts.game.gameBoard.WidthItem / 2 - _contexts.game.gameBoard.LeftUpPosField.x) / _contexts.game.gameBoard.WidthItem);
					// Row indices grow downward as world y decreases; for example, top edge 0,
					// item height 1, touch y -3.2 gives -3.7, truncated to -3, absolute value 3.
					int y = Mathf.Abs((int) ((pos.y - _contexts.game.gameBoard.HeightItem / 2 - _contexts.game.gameBoard.LeftUpPosField.y) / _contexts.game.gameBoard.HeightItem));

					if (_pos.Contains(new Vector2(x, y)))
					{
						touchEntity.ReplaceTouchPosition(pos);
						_onClikPosition.Invoke(new Vector2(x, y));
					}
				}
			}
		}

		public Vector2 GetLocalPositionByMatrix(int x, int y)
		{

			GameEntity entity = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));
			
			// Needs an entity at that cell.
			return entity.itemLocalPosition.Value;
		}

		public List<Vector2> GetAllMatrixPositionPowerUpByType(PowerUp powerUp)
		{
			// Any type other than the three listed cases returns an empty list.
			IGroup<GameEntity> powerUpGroup = _contexts.game.GetGroup(GameMatcher.PowerUp);
			List<GameEntity> entities = new List<GameEntity>();
			powerUpGroup.GetEntities(entities);

			List<Vector2> returnPosition = new List<Vector2>();
			
			foreach (var entity in entities)
			{
				switch (powerUp)
				{
					case PowerUp.ColorCompass:
						if (entity.hasColorCompass)
						{
							returnPosition.Add(entity.itemPosition.Value);
						}
						break;
					case PowerUp.RadialBomb:
						if (entity.hasBomb)
						{
							returnPosition.Add(entity.itemPosition.Value);
						}
						break;
					case PowerUp.LinePowerUp:
						if (entity.hasRocket)
						{
							returnPosition.Add(entity.itemPosition.Value);
						}
						break;
				}
			}

			return returnPosition;
		}

		public GameObject GetGameObjectElementByMatrixPos(int x, int y)
		{

			GameEntity entity = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));

			var itemView = _services.ItemViews.Pool.Get(entity);

			if (itemView == null)
			{
				return null;
			}

			return itemView.GameObject;
		}


		public void SetPositionForClick(List<Vector2> pos)
		{
			_pos = pos;
			_isActiveTutorial = true;
		}

		public void SetActiveTutorial(bool isActive)
		{
			_isActiveTutorial = isActive;
			// Starting a tutorial clears isTouchBegan, and ending it sets isTouchBegan.
			_contexts.input.isTouchBegan = !isActive;
		}
	}
}
