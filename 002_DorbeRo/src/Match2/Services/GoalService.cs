/*
 * Animates item views flying from the board to their HUD goal targets, then credits the goal to
 * the level. GoalComplete and MoveViewToGoal each start a coroutine on the task scheduler; every
 * task sits in _task until its Complete handler removes it, and Dispose aborts whatever is still
 * there. Each flight moves the view into the overlay, tweens it with a downward jump and a shrink,
 * and restores it. ApplyGoal then adds star points, matches the goal, and, once no view is left
 * flying, clears HasFlyingObjects and raises OnFinishMovingGoals. FlyTo is a separate path that
 * moves an entity's view along a curved three-point path on the UI layer and restores its layers
 * before its callback runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Match2.Assets.Script.View.Prefab;
using Match2.Data;
using Match2.Tasks;
using Match2.Unity.Utils;
using Match2.Utilities;
using Match2.Views;
using Match2.Views.Transition;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ITask = Tasks.ITask;

namespace Match2.Services
{
	public class GoalService : BaseService
	{
		/// <summary>
		/// Negative, so the DOJump arc in GenerateMoveViewToGoalAnimation dips below the straight
		/// line to the target instead of rising above it.
		/// </summary>
		private const int FlyAnimationJumpPower = -4;
        
		private readonly Vector3 TargetScaleValue = new Vector3(0.6f, 0.6f, 0.6f);
		/// <summary>
		/// Running scheduler tasks, added when started and removed by CompleteITask;
		/// PendingGoalAnimations reports their count.
		/// </summary>
		private readonly List<ITask> _task = new List<ITask>();
		/// <summary>
		/// Views currently lifted into the overlay; ApplyGoal treats an empty list as every flight
		/// having landed.
		/// </summary>
		protected readonly List<BaseItemView> _flyingViews = new List<BaseItemView>();
		/// <summary>
		/// Keyed by GameObject name, so views that share a name share one saved position.
		/// </summary>
		private readonly Dictionary<string, Vector3> _restorePositions = new Dictionary<string, Vector3>();

		private readonly OneListener _onFinishMovingGoals = new OneListener();
		public event Action OnFinishMovingGoals
		{
			add => _onFinishMovingGoals.Add(value);
			remove => _onFinishMovingGoals.Remove(value);
		}

		protected int PendingGoalAnimations => _task.Count;
		/// <summary>
		/// Set true when a flight starts and set false only in ApplyGoal, once _flyingViews is
		/// empty.
		/// </summary>
		public bool HasFlyingObjects { get; private set; }

		/// <summary>
		/// Aborts running flights without raising OnFinishMovingGoals.
		/// </summary>
		public override void Dispose()
		{
			foreach (var task in _task)
			{
				task.Abort();
			}

			_task.Clear();
		}
		/// <summary>
		/// The instant match is reported to the level controller before the animation starts, while
		/// the visual credit comes later from ApplyGoal.
		/// </summary>
		public void GoalComplete(GameEntity entity, GoalInfo goalInfo)
		{
			goalInfo.LevelGoalInfo.IsFlyGoal = true;
			_services.LevelController.MatchInstantGoal(goalInfo.LevelGoalInfo.Type);

			HasFlyingObjects = true;
			var currentTask = _services.Task.TaskScheduler.Execute(IGoalComplete(entity, goalInfo));
			_task.Add(currentTask);
			currentTask.Complete += CompleteITask;
			var counter = 0;
			foreach (var goal in _services.LevelController._levelGoal)
			{
				counter += goal.CountGoal;
			}
		}

		public void MoveViewToGoal(Vector2 itemPos, PrefabItemView itemView, ElementTypes type)
		{
			// Find returns null when no HUD target has this type; the coroutine then exits at
			// once and HasFlyingObjects is left as it was.
			var goalInfo = _services.Match2Finalization.ViewHud.ListTarget.Find(x => x.LevelGoalInfo.Type == type);
			if (goalInfo != null)
			{
				HasFlyingObjects = true;
				goalInfo.LevelGoalInfo.Type = type;
			}
			var currentTask = _services.Task.TaskScheduler.Execute(IMoveViewToGoal(itemPos, itemView, goalInfo));
			_task.Add(currentTask);
			currentTask.Complete += CompleteITask;
		}

		/// <summary>
		/// Complete handler shared by all three task starters, so finished tasks leave _task
		/// whichever path started them.
		/// </summary>
		private void CompleteITask(ITask iTask)
		{
			_task.Remove(iTask);
		}

		/// <summary>
		/// The entity is stripped and marked as a goal before the null check, so with a null
		/// goalInfo it stays marked and is never pushed back.
		/// </summary>
		private IEnumerator IGoalComplete(GameEntity entity, GoalInfo goalInfo)
		{
			_services.ItemEntity.DailyTaskEvent(entity);
			MarkEntityAsGoal(entity);

			if (goalInfo == null)
            {
                yield break;
            }

			var view = _services.ItemViews.Pool.Get(entity);
			// Must run before PrepareViewToFly moves AnimationObj, so RestoreViewAfterFly can put
			// it back at its board-local position.
			SetRestorePos(view);

			var objectToMove = GetObjectToMove(view);

			var targetScale = goalInfo.obj.transform.localScale;
			var objectToMovePosition = objectToMove.transform.position;
			var targetPosition = goalInfo.obj.transform.position;

			// Keeps the object's x and y but takes z from the HUD target, so the whole flight
			// stays at the target's depth.
			var initialPosition = new Vector3(objectToMovePosition.x, objectToMovePosition.y, targetPosition.z);

			PrepareViewToFly(view, initialPosition);
			var particle = TrySpawnDestroyParticle(view, goalInfo, objectToMovePosition);

			yield return GenerateMoveViewToGoalAnimation(view, goalInfo.LevelGoalInfo.Type, targetPosition, targetScale);
			RestoreViewAfterFly(view);
			UnMarkEntityAsGoal(entity);
			// Pushed only after the view is restored and the entity unmarked, tagged with the
			// lowercased goal type name.
			_services.ItemEntity.PushEntity(entity, goalInfo.LevelGoalInfo.Type.ToString().ToLower());

			// Runs after RestoreViewAfterFly has taken this view off _flyingViews, so the last
			// landing flight sees the empty list and fires the event.
			ApplyGoal(goalInfo);
			TryDisposeDestroyParticle(particle);
		}

		/// <summary>
		/// Used for prefab views that have no entity; the view goes back to the PrefabViews pool,
		/// and TargetHit plays after the sound ApplyGoal chose.
		/// </summary>
		private IEnumerator IMoveViewToGoal(Vector2 posEntity, PrefabItemView view, GoalInfo goalInfo)
		{
			if (goalInfo == null)
			{
				yield break;
			}

			var objectToMove = GetObjectToMove(view);
			
			var objectToMovePosition = objectToMove.transform.position;
			var targetPosition = goalInfo.obj.transform.position;
			var targetScale = goalInfo.obj.transform.localScale;

			var initialPosition = new Vector3(objectToMovePosition.x, objectToMovePosition.y, targetPosition.z);

			PrepareViewToFly(view, initialPosition);
			yield return GenerateMoveViewToGoalAnimation(view, goalInfo.LevelGoalInfo.Type, targetPosition, targetScale);
			RestoreViewAfterFly(view);

			ApplyGoal(goalInfo);
			_services.PrefabViews.Pool.Push(view);
			_services.SoundService.Play(SoundName.TargetHit);
		}

		protected GameObject GetObjectToMove(BaseItemView view)
		{
			return view.AnimationObj != null ? view.AnimationObj : view.gameObject;
		}

		/// <summary>
		/// The returned wait matches the 1 second tween length, so the calling coroutine resumes
		/// when both tweens end; the base version ignores goalType and targetScale.
		/// </summary>
		protected virtual TaskWait GenerateMoveViewToGoalAnimation(BaseItemView view, ElementTypes goalType, Vector3 targetPosition, Vector3 targetScale)
		{
			var animDuration = 1f;
			var objectToMove = GetObjectToMove(view);
			objectToMove.transform.DOJump(targetPosition, FlyAnimationJumpPower, 1, animDuration);
			objectToMove.transform.DOScale(TargetScaleValue, animDuration);
			return new TaskWait(animDuration);
		}

		protected void PrepareViewToFly(BaseItemView view, Vector3 initialPosition)
		{
			// The Contains check keeps the list free of duplicates, so the single Remove in
			// RestoreViewAfterFly takes the view off.
			_services.OverlayService.PushViewToOverlay(view);
			var objectToMove = GetObjectToMove(view);
			objectToMove.transform.position = initialPosition;
			if (!_flyingViews.Contains(view))
			{
				_flyingViews.Add(view);
			}
		}

		protected void RestoreViewAfterFly(BaseItemView view)
		{
			_services.OverlayService.PopViewFromOverlay(view);
			var objectToMove = GetObjectToMove(view);

			// Stops any tween still running before the transform is reset. With no saved position,
			// as on the MoveViewToGoal path, the object returns to local zero.
			objectToMove.transform.DOKill();
			objectToMove.transform.localPosition = GetRestorePos(view);
			objectToMove.transform.localScale = Vector3.one;
			objectToMove.transform.localRotation = Quaternion.identity;

			if (_flyingViews.Contains(view))
			{
				_flyingViews.Remove(view);
			}
		}

		/// <summary>
		/// Only Cube goals get a particle. The cast throws if a Cube view isn't an ItemView. Any
		/// other type returns null, which TryDisposeDestroyParticle skips.
		/// </summary>
		private ParticleItemView TrySpawnDestroyParticle(BaseItemView view, GoalInfo goalInfo, Vector3 objMoveStartPos)
		{
			ParticleItemView particle = null;
			if (goalInfo.LevelGoalInfo.Type == ElementTypes.Cube)
			{
				((ItemView) view).ParticleHighlight.Play();
				particle = _services.ParticleViews.Pool.Pop(TypeParticle.CubeDestroy);
				particle.transform.position = objMoveStartPos;
				var main = particle.HeadParticleSystem.main;
				main.startColor = DestroyColorUtil.GetDestroyColor(goalInfo.LevelGoalInfo.Color);
				particle.PlayHead();
			}

			return particle;
		}

		private void TryDisposeDestroyParticle(ParticleItemView particle)
		{
			if (particle != null)
			{
				_services.ParticleViews.Pool.Push(particle);
			}
		}

		/// <summary>
		/// Cube goals are matched by colour and all other goals by type. The finish check then runs
		/// after the match is counted.
		/// </summary>
		private void ApplyGoal(GoalInfo goalInfo)
		{
			_services.LevelController.AddCountStars(TypeStarHelper.GetStarPoints(goalInfo.LevelGoalInfo.Type), goalInfo.LevelGoalInfo.Type);

			if (goalInfo.LevelGoalInfo.Type == ElementTypes.Cube)
			{
				_services.LevelController.MatchGoal(goalInfo.LevelGoalInfo.Color);
			}
			else
			{
				_services.LevelController.MatchGoal(goalInfo.LevelGoalInfo.Type);
			}

			if (_flyingViews.Count <= 0)
			{
				HasFlyingObjects = false;
				_onFinishMovingGoals.SafeInvoke();
			}

			// Clay variants, drop elements and Ufo get their own hit sounds; every other type uses
			// the generic one.
			switch (goalInfo.LevelGoalInfo.Type)
			{
				case ElementTypes.Clay:
				case ElementTypes.ClayEmpty:
				case ElementTypes.ClayAim:
					_services.SoundService.Play(SoundName.TargetHitCrab);
					break;
				case ElementTypes.DropElement:
				case ElementTypes.BigDropElement:
					_services.SoundService.Play(SoundName.TargetHitCactus);
					break;
				case ElementTypes.Ufo:
					_services.SoundService.Play(SoundName.TargetHitUFO);
					break;
				default:
					_services.SoundService.Play(SoundName.TargetHit);
					break;
			}
		}

		/// <summary>
		/// Converts a world position to a column and a row by offsetting half a cell and dividing
		/// by the cell size; the int cast truncates. E.g. WidthItem 1, LeftUpPosField.x -3, x -1:
		/// (-1 + 0.5 + 3) / 1 = 2.5, giving column 2.
		/// </summary>
		private Vector2 GetViewPositionOnBoard(BaseItemView view)
		{
			var x = (int) ((view.Position.x + _contexts.game.gameBoard.WidthItem / 2 -
							_contexts.game.gameBoard.LeftUpPosField.x) / _contexts.game.gameBoard.WidthItem);
			var y = Mathf.Abs((int) ((view.Position.y - _contexts.game.gameBoard.HeightItem / 2 -
									  _contexts.game.gameBoard.LeftUpPosField.y) / _contexts.game.gameBoard.HeightItem));

			return new Vector2(x, y);
		}

		private void MarkEntityAsGoal(GameEntity entity)
		{
			// Components are removed first so the goal flag and empty cell set next are not wiped
			// along with them.
			entity.RemoveAllComponents();
			entity.isGoal = true;
			entity.ReplaceGameBoardElement(TypeCell.empty);
		}

		private void UnMarkEntityAsGoal(GameEntity entity)
		{
			entity.isGoal = false;
		}

		/// <summary>
		/// The caller's callback is wrapped so the view's original layers come back before it runs.
		/// </summary>
		public void FlyTo(Vector2 endPosition, GameEntity entity, float duration = 2.5f, Action onEndCallback = null)
		{
			var view = _services.ItemViews.Pool.Get(entity);

			// Stuff for overlapping
			var spriteRenderers = view.gameObject.GetComponentsInChildren<SpriteRenderer>(true);
			var textMeshes = view.gameObject.GetComponentsInChildren<TextMeshPro>(true);

			// Parallel lists with all renderers first and then all text meshes; SetPreviousLayers
			// relies on that order.
			var layersIds = new List<int>();
			var layersValues = new List<int>();

			SetOverlappingLayer(spriteRenderers, textMeshes, ref layersIds, ref layersValues);
			var objPosition = view.transform.position;
			objPosition = new Vector3(objPosition.x, objPosition.y, 10);

			view.transform.position = objPosition;
			var moveParams = new MoveAnimationParams
							 {
								 objectToMove = view.AnimationObj ? view.AnimationObj : view.gameObject,
								 endPosition = endPosition,
								 moveDuration = duration,
								 onEndCallback = () =>
												 {
													 SetPreviousLayers(spriteRenderers, textMeshes, layersIds, layersValues);
													 onEndCallback?.Invoke();
												 }
							 };

			var currentTask = _services.Task.TaskScheduler.Execute(MoveAnimation(moveParams));
			currentTask.Complete += CompleteITask;
			_task.Add(currentTask);
		}

		private class MoveAnimationParams
		{
			public GameObject objectToMove;
			public Vector3 endPosition;
			public float moveDuration;
			public Action onEndCallback;
		}

		/// <summary>
		/// The row index uses the same formula as GetViewPositionOnBoard. After the wait the object
		/// snaps back to its start position and unit scale, so it ends where it began.
		/// </summary>
		private IEnumerator MoveAnimation(MoveAnimationParams moveParams)
		{
			var objectToMoveTransform = moveParams.objectToMove.transform;
			var basicObjectPosition = objectToMoveTransform.transform.position;
			var gameBoard = _contexts.game.gameBoard;

			var elementRowIndex = Mathf.Abs((int) ((basicObjectPosition.y - gameBoard.HeightItem / 2 - gameBoard.LeftUpPosField.y) / gameBoard.HeightItem));

			var extremum = CalculateExtremum(basicObjectPosition, moveParams.endPosition, elementRowIndex);

			Vector3[] path =
				{
					basicObjectPosition,
					extremum,
					moveParams.endPosition
				};
			// OutBack overshoots the end point slightly before settling.
			objectToMoveTransform.DOPath(path, moveParams.moveDuration, PathType.CatmullRom, PathMode.Full3D)
								 .SetEase(Ease.OutBack);

			yield return new TaskWait(moveParams.moveDuration);

			objectToMoveTransform.DOKill();
			objectToMoveTransform.localScale = Vector3.one;
			objectToMoveTransform.position = basicObjectPosition;
			moveParams.onEndCallback?.Invoke();
		}

		/// <summary>
		/// Averaging the midpoint with the start gives the point three quarters of the way toward
		/// start. A perpendicular of length 3.5 to endPosition's direction from the world origin is
		/// then subtracted, with the side chosen by whether the row is above 5. E.g. start (0,0,0),
		/// end (4,0,0), row 2: (1,0,0) minus (0,-3.5) gives (1,3.5,0).
		/// </summary>
		private static Vector3 CalculateExtremum(Vector3 basicPosition, Vector3 endPosition, int elementRowIndex)
		{
			var pushValue = endPosition.normalized * 3.5f;
			var direction = elementRowIndex > 5 ? new Vector2(-pushValue.y, pushValue.x) : new Vector2(pushValue.y, -pushValue.x);

            return ((endPosition + basicPosition) / 2 + basicPosition) / 2 - new Vector3(direction.x, direction.y);
        }

		/// <summary>
		/// For each element, records its sorting layer ID and GameObject layer, then moves both to
		/// UI.
		/// </summary>
		private static void SetOverlappingLayer(IEnumerable<Renderer> renderers, IEnumerable<TextMeshPro> textMeshes, ref List<int> layersIds,
												ref List<int> layerValues)
		{
			var uiLayerId = SortingLayer.NameToID("UI");

			foreach (var renderer in renderers)
			{
				layersIds.Add(SortingLayer.NameToID(renderer.sortingLayerName));
				layerValues.Add(renderer.gameObject.layer);

				renderer.sortingLayerID = uiLayerId;
				renderer.gameObject.layer = LayerMask.NameToLayer("UI");
			}

			foreach (var textMesh in textMeshes)
			{
				layersIds.Add(textMesh.sortingLayerID);
				layerValues.Add(textMesh.gameObject.layer);

				textMesh.sortingLayerID = uiLayerId;
				textMesh.gameObject.layer = LayerMask.NameToLayer("UI");
			}
		}

		/// <summary>
		/// Restores by index: text mesh i reads entry renderers.Count + i, so with 3 renderers and
		/// 2 texts the texts use entries 3 and 4.
		/// </summary>
		private static void SetPreviousLayers(IList<SpriteRenderer> renderers, IList<TextMeshPro> textMeshes, IList<int> layerIds,
											  IList<int> layerValues)
		{
			for (var i = 0; i < renderers.Count; i++)
			{
				renderers[i].sortingLayerName = SortingLayer.IDToName(layerIds[i]);
				renderers[i].gameObject.layer = layerValues[i];
			}

			var offset = renderers.Count;
			for (var i = 0; i < textMeshes.Count; i++)
			{
				textMeshes[i].sortingLayerID = layerIds[offset + i];
				textMeshes[i].gameObject.layer = layerValues[offset + i];
			}
		}

		private Vector3 GetRestorePos(BaseItemView view)
		{
			return _restorePositions.ContainsKey(view.gameObject.name) ? _restorePositions[view.gameObject.name] : Vector3.zero;
		}
		/// <summary>
		/// Records only views with an AnimationObj, and only once per name, so the first position
		/// seen is kept.
		/// </summary>
		private void SetRestorePos(BaseItemView view)
		{
			if (view.AnimationObj != null && !_restorePositions.ContainsKey(view.gameObject.name))
			{
				_restorePositions.Add(view.gameObject.name, view.AnimationObj.transform.localPosition);
			}
		}
	}
}
