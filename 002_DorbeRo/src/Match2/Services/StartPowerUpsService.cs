/*
 * Places the power-ups chosen before a level onto the board by replacing ordinary colored cubes.
 * SetStartPowerUps stores the choice, and TryPlacePowerUps starts the SetPowerUps coroutine on the
 * main thread. The coroutine locks touch and places one power-up every 0.3 s on a cube picked by
 * GetReplaceableCube. If no cube is free, it subscribes to the moving-complete event and stops.
 * OnMovingItemsComplete later retries with whatever is still selected. Each new view gets a spawn
 * animation on the "PowerUp" layer, then a particle effect, then goes back to the "Default" layer.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Match2;
using Match2.Data;
using Match2.Services;
using Match2.Tasks;
using Match2.Views;
using UnityEngine;

namespace Match2.Services
{
	public class StartPowerUpsService : BaseService 
	{
		/// <summary>
		/// Created lazily by Instance; the public constructor still allows other instances.
		/// </summary>
		private static StartPowerUpsService _instance;
		/// <summary>
		/// Null means nothing is left to place; placed entries are removed after each placement
		/// run.
		/// </summary>
		List<PowerUp> _selectedPowerUps;
		IGroup<GameEntity> _colorGroup;
		IGroup<GameEntity> _powerUp;

		public StartPowerUpsService()
		{
			
		}


		public static StartPowerUpsService Instance {
			get {
				if (_instance == null)
					_instance = new StartPowerUpsService();
				return _instance;
			}
		}

		protected override void Initialize()
		{
			base.Initialize();

			// GetReplaceableCube reads these groups, so it needs Initialize to have run and
			// Dispose not to have run yet.
			_colorGroup = _contexts.game.GetGroup(GameMatcher.Color);
			_powerUp = _contexts.game.GetGroup(GameMatcher.PowerUp);
		}

		public override void Dispose()
		{
			_colorGroup = null;
			_powerUp = null;
		}

		public void SetStartPowerUps(PowerUp[] ids)
		{
			// A null or empty array clears the selection. Otherwise the array is copied into a new
			// list, and duplicate entries each yield their own power-up.
			if (ids != null && ids.Length > 0)
				_selectedPowerUps = ids.ToList();
			else
				_selectedPowerUps = null;
		}

        public void TryPlacePowerUps()
        {
            if (_selectedPowerUps != null && _selectedPowerUps.Count > 0)
            {
                // Nothing is scheduled when the selection is empty.
                _services.Task.TaskScheduler.Execute(SetPowerUps(_selectedPowerUps), TaskThreadExecute.Main);
            }
        }

		private IEnumerator SetPowerUps(List<PowerUp> ids)
		{
            _services.GameBoard.LockTouch = true;
            // Placed ids are collected here and removed after the loop, because ids is the
            // selection list itself and changing it inside the foreach would break the
            // enumeration.
            List<PowerUp> removeedList = ListPool<PowerUp>.Pop();
            foreach (var id in ids)
			{
				GameEntity replaceCube = GetReplaceableCube();
				if (replaceCube != null)
				{
					// The id counts as placed as soon as a cube is found, even if CreatePowerUp
					// has no case for it.
					removeedList.Add(id);
					CreatePowerUp(id, replaceCube);
				}
				else
				{
					// With no cube available the run stops and waits for the board to settle; the
					// rest of the selection stays for that retry.
					_services.GameBoardEvents.ON_MOVING_ITEMS_COMPLETE += OnMovingItemsComplete;
					break;
				}

				// The 0.3 s gap matches the 0.1 s + 0.2 s that ResetLayer spends on the previous
				// power-up.
				yield return new TaskWait(0.3f);
			}

            foreach (PowerUp removeed in removeedList)
            {
                // Remove drops one matching entry per placement, so two equal entries need two
                // placements to clear.
                _selectedPowerUps.Remove(removeed);
            }

            // Touch is unlocked even when waiting for a retry; OnMovingItemsComplete locks it
            // again before the next run.
            _services.GameBoard.LockTouch = false;

            ListPool<PowerUp>.Push(removeedList);
			yield return null;
		}

		private GameEntity GetReplaceableCube()
		{
			GameEntity replaceElement = null;

            List<GameEntity> entities = ListPool<GameEntity>.Pop();
            List<GameEntity> cubes = ListPool<GameEntity>.Pop();
            List<GameEntity> possibleCubes = ListPool<GameEntity>.Pop();
            List<GameEntity> powerUpCube = ListPool<GameEntity>.Pop();
            List<GameEntity> surroundingCube = ListPool<GameEntity>.Pop();

            _colorGroup.GetEntities(entities);
			_powerUp.GetEntities(powerUpCube);

			// Colored cubes with a position are split into plain ones (PossiblePowerUpType None)
			// and ones that could form a power-up.
			foreach (GameEntity entity in entities)
			{
				if (entity.hasItemPosition && entity.color.PossiblePowerUpType != PossiblePowerUpTypes.None)
					possibleCubes.Add(entity);
				else if (entity.hasItemPosition)
					cubes.Add(entity);
			}

            List<GameEntity> surrounding = ListPool<GameEntity>.Pop();
            // Cubes next to existing power-ups are gathered so that both pools can exclude them.
            _services.Match.FindSurroundingItems(powerUpCube, surrounding);
			foreach (var item in surrounding)
			{
				if (item.hasColor && item.hasItemPosition)
					surroundingCube.Add(item);
			}

            ListPool<GameEntity>.Push(surrounding);

            foreach (GameEntity gameEntity in surroundingCube)
            {
                if (cubes.Contains(gameEntity))
                    cubes.Remove(gameEntity);
                if (possibleCubes.Contains(gameEntity))
                    possibleCubes.Remove(gameEntity);
            }

			// Preference order: plain cube, then power-up-capable cube, then a cube beside a
			// power-up. Random.Range excludes its upper bound, so any index from 0 to Count-1 can
			// come out. Null is returned when no colored cube with a position exists.
			if (cubes.Count > 0)
            {
                replaceElement = cubes[Random.Range(0, cubes.Count)];
            }
			else if (possibleCubes.Count > 0)
            {
				replaceElement = possibleCubes[Random.Range(0, possibleCubes.Count)];
			}
			else if (surroundingCube.Count > 0)
            {
				replaceElement = surroundingCube[Random.Range(0, surroundingCube.Count)];
			}

            // All pooled lists go back to the pool before returning.
            ListPool<GameEntity>.Push(entities);
            ListPool<GameEntity>.Push(cubes);
            ListPool<GameEntity>.Push(possibleCubes);
            ListPool<GameEntity>.Push(powerUpCube);
            ListPool<GameEntity>.Push(surroundingCube);

			return replaceElement;
		}

		private void CreatePowerUp(PowerUp id, GameEntity destroyEntity)
		{
			GameEntity createEntity = null;
			switch (id)
			{
				case PowerUp.ColorCompass:
					createEntity = _services.ItemEntity.CreateColorPowerUp(PowerUp.ColorCompass, destroyEntity.itemPosition.Value, destroyEntity.color.Value);
					break;
				case PowerUp.LinePowerUp:
					// Random.Range(0, 2) yields 0 or 1, so each direction has an even chance.
					Direction direction = (Random.Range(0, 2) == 0) ? Direction.Horizontal : Direction.Vertical;
					createEntity = _services.ItemEntity.CreateLinePowerUp(destroyEntity.itemPosition.Value, direction, true);
					break;
				case PowerUp.RadialBomb:
					createEntity = _services.ItemEntity.CreateRadialBomb(destroyEntity.itemPosition.Value);
					break;
			}

			// An unknown id creates nothing and leaves the cube in place.
			if (createEntity != null)
			{
				BaseItemView itemView = _services.ItemViews.Pool.Get(createEntity);
				OnPowerUpCreated(itemView);

				// The cube is removed only after the power-up's view has been taken from the pool.
				DestroyCube(destroyEntity);
			}
		}

		private void DestroyCube(GameEntity entity)
		{
			// The pool key is the lowercased enum name, "cell".
			_services.ItemEntity.PushEntity(entity, ElementTypes.Cell.ToString().ToLower());
		}

		private IEnumerator PushParticle(ParticleItemView particle)
		{
			// The particle returns to its pool once its head system's main duration has passed.
			yield return new TaskWait(particle.HeadParticleSystem.main.duration);

			_services.ParticleViews.Pool.Push(particle);
		}

		#region Observer

		private void OnMovingItemsComplete()
		{
			// Unsubscribed first, so each failed placement run leads to exactly one retry.
			_services.GameBoardEvents.ON_MOVING_ITEMS_COMPLETE -= OnMovingItemsComplete;
            if (_selectedPowerUps != null && _selectedPowerUps.Count > 0)
            {
                _services.GameBoard.LockTouch = true;
                _services.Task.TaskScheduler.Execute(SetPowerUps(_selectedPowerUps), TaskThreadExecute.Main);
            }
            else
                _services.GameBoard.LockTouch = false;
        }

		protected virtual void OnPowerUpCreated(BaseItemView itemView)
		{
			itemView.Layer = "PowerUp";
			itemView.Animation = "BornOnStart";

			// ResetLayer runs as its own task, so SetPowerUps does not wait for it.
			_services.Task.TaskScheduler.Execute(ResetLayer(itemView), TaskThreadExecute.Main);
		}

		private IEnumerator ResetLayer(BaseItemView itemView)
		{
			yield return new TaskWait(0.1f);

			ParticleItemView particle = _services.ParticleViews.Pool.Pop(TypeParticle.PowerUpBornEffect);
			particle.transform.SetParent(itemView.transform, false);
			particle.transform.position = itemView.transform.position;
			particle.PlayHead();
			_services.Task.TaskScheduler.Execute(PushParticle(particle), TaskThreadExecute.Main);

			yield return new TaskWait(0.2f);

			// The view goes back to the default layer 0.3 s after it was created.
			itemView.Layer = "Default";
		}

		#endregion
	}
}
