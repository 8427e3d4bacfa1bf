/*
 * Reacts to each change in a fireworks gradation: while hits remain it updates the fireworks view,
 * and once the count drops below zero it locks touch and fires up to three rockets at other board
 * elements. GetTargetPoint picks targets in tiers. It prefers goals and uncoloured elements, then
 * elements at goal bubble positions, and falls back to coloured items or power-ups. Each target is
 * reserved in _busyList or _busyGradationList so rockets in flight do not over-spend one element,
 * and DestroyItem releases the reservation and applies the hit when the flight ends. Touch unlocks
 * only after every volley in _activeFireworksList has finished.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Match2.Assets.Script.View.Prefab;
using Match2.Data;
using Match2.Services;
using Match2.Tasks;
using Match2.Utilities;
using Match2.Views;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;
namespace Match2.System.Fireworks
{
    public class FireworksFinallizationSystem : BaseReactiveSystem
    {
        private Entitas.TriggerOnEvent<GameEntity>[] _triggerOnEvent;
        
        /// <summary>
        /// All entities with an ElementType; GetTargetPoint scans it for targets.
        /// </summary>
        private Entitas.IGroup<GameEntity> _elementTypeGroup;

        private const float ViewGap = 1.3f;
        private const float LaunchDelay = 0.2f;
        /// <summary>
        /// Used both as the DOPath duration and as the DestroyItem delay, so the hit is applied as
        /// the rocket arrives.
        /// </summary>
        private const float RocketFlyDuration = 1f;

        /// <summary>
        /// Ungraded targets with a rocket on the way; target selection skips them until DestroyItem
        /// removes them.
        /// </summary>
        private readonly List<GameEntity> _busyList = new List<GameEntity>();
        /// <summary>
        /// Graded targets mapped to the hits still left after counting rockets in flight. A
        /// negative value makes ValidByGradation reject the element, and DestroyItem drops the
        /// entry once the real gradation falls below zero.
        /// </summary>
        private readonly Dictionary<GameEntity, int> _busyGradationList = new Dictionary<GameEntity, int>();
        /// <summary>
        /// Fireworks whose volley is still running; touch unlocks only when this is empty.
        /// </summary>
        private readonly List<GameEntity> _activeFireworksList = new List<GameEntity>();

        public FireworksFinallizationSystem(Contexts contexts, ServicesContext services) : base(contexts.game,
            services)
        {
            _busyList.Clear();
            _busyGradationList.Clear();
            _activeFireworksList.Clear();
            _elementTypeGroup = contexts.game.GetGroup(GameMatcher.ElementType);
        }
        protected override Entitas.ICollector<GameEntity> GetTrigger(Entitas.IContext<GameEntity> context)
        {
            if (_triggerOnEvent == null)
            {
                // Entitas groups report a replaced component as a removal followed by an addition,
                // so this Removed trigger also fires on each ReplaceGradation, such as
                // FireworksMatchSystem's decrement.
                _triggerOnEvent = new Entitas.TriggerOnEvent<GameEntity>[]
                {
                    new Entitas.TriggerOnEvent<GameEntity>(GameMatcher.Gradation,
                        Entitas.GroupEvent.Removed)
                };
            }
            return Entitas.CollectorContextExtension.CreateCollector<GameEntity>(context, _triggerOnEvent);
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasElementType && entity.elementType.Value == ElementTypes.Fireworks &&
                   entity.hasItemPosition;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            if (_services.Match2Finalization.Finish)
                return;

            foreach (var entity in entities)
            {
                entity.isInteractive = false;
                entity.isMovable = false;
                ValidateFirework(entity);
            }
        }

        private void ValidateFirework(GameEntity entity)
        {
            if (entity.hasGradation)
            {
                // Zero still survives: a fireworks at 0 explodes only when a further hit takes it
                // to -1.
                if (entity.gradation.RemainingCount >= 0)
                {
                    ValidateSkin(entity);
                    // Every hit, whether the fireworks survives or explodes, adds a bomb star.
                    _services.LevelController.AddCountStars(TypeStar.Bomb, ElementTypes.Fireworks);
                }
                else
                {
                    DestroyAnimation(entity);
                    _services.LevelController.AddCountStars(TypeStar.Bomb, ElementTypes.Fireworks);
                }
            }
        }

        private void ValidateSkin(GameEntity entity)
        {
            _services.SoundService.Play(SoundName.BoxChange, 1f, false);
            entity.isMovable = true;
            entity.isInteractive = true;
            FireworksView fireworks = _services.ItemViews.Pool.Get(entity) as FireworksView;
            fireworks.Gradation = entity.gradation.RemainingCount;
            // The animation suffix is the new count plus one, e.g. RemainingCount 1 plays
            // Destroy2; the exploding case plays Destroy0.
            fireworks.Animation = "Destroy" + (entity.gradation.RemainingCount + 1);
            if (entity.hasCollisionAnimation)
                entity.RemoveCollisionAnimation();
        }

        private void DestroyAnimation(GameEntity fireworkEntity)
        {
            _services.SoundService.Play(SoundName.BoxDestroyLanterns, 1f, false);
            // The cell stays not movable during the volley; LaunchRocket sets it to empty
            // afterwards.
            fireworkEntity.ReplaceGameBoardElement(TypeCell.notMovable);
            fireworkEntity.isInteractive = false;
            fireworkEntity.isMovable = false;
            // Registered before the volley starts, so another fireworks that finishes meanwhile
            // leaves touch locked.
            _activeFireworksList.Add(fireworkEntity);
            _services.GameBoard.LockTouch = true;
            FireworksView fireworkView = _services.ItemViews.Pool.Get(fireworkEntity) as FireworksView;
            fireworkView.Animation = "Destroy" + 0;
            ExecuteTask(LaunchRocket(fireworkEntity, fireworkView, fireworkEntity.itemPosition.Value));
        }

        /// <summary>
        /// Fires one rocket per iteration, up to three, and stops early when GetTargetPoint returns
        /// null. Each rocket is moved by a DOTween path, turned by FireworksRotationComponent,
        /// returned to the pool after its animation length, and lands its hit through DestroyItem.
        /// </summary>
        private IEnumerator LaunchRocket(GameEntity fireworkEntity, FireworksView fireworkView,
            Vector2Int fireworkPos)
        {
            for (var i = 0; i < 3; i++)
            {
                GameEntity targetEntity = GetTargetPoint();

                if (targetEntity != null)
                {
                    _services.SoundService.Play(SoundName.LinePUUse, 1f, false);
                    FireworksRotationComponent rocketView =
                        _services.PrefabViews.Pool.Pop(PrefabType.FireworksRocket) as FireworksRotationComponent;

                    // The view needs at least three start positions; the sprite at the launch slot
                    // is hidden as its rocket takes its place.
                    SpriteRenderer startPosTransform = fireworkView.RocketsStartPositions[i];
                    startPosTransform.enabled = false;
                    rocketView.transform.position = startPosTransform.transform.position;
                    rocketView.gameObject.SetActive(true);

                    BaseItemView targetView = _services.ItemViews.Pool.Get(targetEntity);

                    Vector3[] path = GetWayPoint(fireworkPos, targetEntity.itemPosition.Value,
                        fireworkView.transform, targetView.transform);

                    // SetPath only turns the rocket; the DOPath tween below moves it along the
                    // same points.
                    rocketView.SetPath(path);

                    // A Catmull-Rom curve through the four waypoints with InQuint easing, so the
                    // rocket starts slowly and speeds up toward the target.
                    rocketView.transform.DOPath(path, RocketFlyDuration,
                        PathType.CatmullRom, PathMode.Full3D, 10, Color.cyan).SetEase(Ease.InQuint);
                    rocketView.Animation = "Fly";
                    ExecuteTask(PushRocket(rocketView.AnimationLength, rocketView));
                    ExecuteTask(DestroyItem(RocketFlyDuration, targetEntity));
                    // Launches happen at 0, 0.2 and 0.4 s, and the loop exits at 0.6 s while
                    // rockets are still flying.
                    yield return new TaskWait(LaunchDelay);
                }
                else
                    break;
            }

            _activeFireworksList.Remove(fireworkEntity);
            fireworkEntity.RemoveAllComponents();
            fireworkEntity.ReplaceGameBoardElement(TypeCell.empty);

            // The last launch at 0.4 s lands at 1.4 s, so this wait, ending at 2.1 s, outlasts
            // every hit of the volley before the entity is pooled.
            yield return new TaskWait(1.5f);
            _services.ItemEntity.PushEntity(fireworkEntity, ElementTypes.Fireworks.ToString().ToLower());
            if (_activeFireworksList.Count <= 0)
                _services.GameBoard.LockTouch = false;
        }

        /// <summary>
        /// Returns a random target for one rocket and reserves it, or returns null when nothing
        /// qualifies, which ends the volley. Candidates come from the first non-empty tier. The
        /// first tier holds goals and uncoloured elements that pass the type, state, gradation and
        /// busy checks, together with elements found at goal bubble positions. The second tier
        /// holds coloured items and power-ups in a valid state.
        /// </summary>
        private GameEntity GetTargetPoint()
        {
            GameEntity targetEntity = null;

            List<GameEntity> entities = ListPool<GameEntity>.Pop();
            _elementTypeGroup.GetEntities(entities);
            List<GameEntity> validEntities = ListPool<GameEntity>.Pop();

            foreach (GameEntity entity in entities)
            {
                if (validEntities.Contains(entity))
                    continue;
                if (_busyList.Contains(entity))
                    continue;
                if (ElementIsGoalOrBlocker(entity))
                {
                    validEntities.Add(entity);
                }
            }

            foreach (GameEntity entity in entities)
            {
                if (!ElementIsBubbleAndGoal(entity))
                    continue;

                // The bubble's float position is truncated to a grid cell, and the element found
                // there must pass the full type, state, gradation and busy checks.
                GameEntity bubbleEntity = _gameContext.GetEntityWithItemPosition(new Vector2Int((int)entity.bubble.position.x,
                    (int)entity.bubble.position.y));
                if (bubbleEntity != null && !validEntities.Contains(bubbleEntity) && !_busyList.Contains(bubbleEntity) &&
                    ElementIsValidByType(bubbleEntity) && ElementIsValidByState(bubbleEntity) &&
                    ValidByGradation(bubbleEntity))
                    validEntities.Add(bubbleEntity);
            }

            if (validEntities.Count <= 0)
            {
                foreach (GameEntity entity in entities)
                {
                    if (validEntities.Contains(entity))
                        continue;
                    if (_busyList.Contains(entity))
                        continue;
                    if (ElementIsCubeOrPowerUp(entity))
                    {
                        validEntities.Add(entity);
                    }
                }
            }

            if (validEntities.Count > 0)
            {
                targetEntity = validEntities[Random.Range(0, validEntities.Count)];
                // Ungraded targets are reserved outright; graded ones instead spend from a hit
                // budget, so several rockets can share them.
                if (!targetEntity.hasGradation)
                {
                    _busyList.Add(targetEntity);
                }
                else
                {
                    if (!_busyGradationList.ContainsKey(targetEntity))
                    {
                        // The first reservation sets the budget: the gradation count, or with a
                        // cage the gradation count plus the cage count plus one. For
                        // RemainingCount 1 without a cage the budget starts at 1 and the line
                        // below lowers it to 0. A second rocket lowers it to -1, and
                        // ValidByGradation then rejects the element.
                        if (targetEntity.hasCageChildGradation && targetEntity.hasGradation)
                            _busyGradationList.Add(targetEntity, targetEntity.gradation.RemainingCount +
                                                                 targetEntity.cageChildGradation.Count + 1);
                        else if (targetEntity.hasGradation)
                            _busyGradationList.Add(targetEntity, targetEntity.gradation.RemainingCount);
                    }

                    // Each reservation spends one hit. With a cage, the remaining budget is
                    // written to the cage gradation: RemainingCount 0 and cage count 1 start at 2,
                    // and the first rocket sets the cage count to 1.
                    int gradation = _busyGradationList[targetEntity] -= 1;
                    if (targetEntity.hasCageChildGradation)
                        targetEntity.ReplaceCageChildGradation(gradation, true);
                }
            }

            ListPool<GameEntity>.Push(validEntities);
            ListPool<GameEntity>.Push(entities);

            return targetEntity;
        }

        /// <summary>
        /// Builds four world-space waypoints: two above the fireworks, a third farther out at mid
        /// height, and the target itself. Horizontal offsets scale with the column distance and are
        /// mirrored when the target lies to the left.
        /// </summary>
        private Vector3[] GetWayPoint(Vector2 startPoint, Vector2 targetPoint, 
            Transform startPointView, Transform targetPointView)
        {
            Vector3[] targetVector = new Vector3[4];

            // A target in the same column is treated as one column to the right, so the path still
            // arcs.
            bool isLeft = targetPoint.x < startPoint.x;
            int delta = (int)global::System.Math.Abs(targetPoint.x - startPoint.x);
            if (delta == 0)
            {
                delta = 1;
                isLeft = false;
            }
            Vector3 basePosition = startPointView.position;
            
            // Example for delta 2: far = 1.3 × 2 + 0.5 = 3.1 and the arc height is 3.5 - 0.2 × 2 =
            // 3.1, giving x offsets of 0.775, about 2.385 and 3.1. Farther targets get a lower
            // arc.
            float far = ViewGap * delta + 0.5f;
            
            float startY = 3.5f - LaunchDelay * delta;
            float endY = 3.5f - LaunchDelay * delta;
            
            float firstLandingDistance = far / 4f;
            float secondLandingDistance = far / ViewGap;
            float thirdLandingDistance = far;
            
            if (isLeft)
            {
                firstLandingDistance = -firstLandingDistance;
                secondLandingDistance = -secondLandingDistance;
                thirdLandingDistance = -thirdLandingDistance;
            }

            
            targetVector[0] = new Vector3(basePosition.x + firstLandingDistance, basePosition.y + startY, 
                basePosition.z);
            targetVector[1] = new Vector3(basePosition.x + secondLandingDistance, basePosition.y + endY, 
                basePosition.z);
            // Its y is midway between the target and the second point. The z value stays at the
            // fireworks depth until the last point, which is the target's own position.
            targetVector[2] = new Vector3(basePosition.x + thirdLandingDistance, (targetPointView.position.y + targetVector[1].y) / 2f, 
                basePosition.z); 
            targetVector[3] = targetPointView.position;
            
            return  targetVector;
        }
        
        private IEnumerator PushRocket(float delay, PrefabItemView value)
        {
            yield return new TaskWait(delay);
            _services.PrefabViews.Pool.Push(value);
        }
        
        /// <summary>
        /// Runs one flight duration after launch and first frees the _busyList reservation.
        /// Generators, generator bubbles and None elements only receive an Ability collision, which
        /// GeneratorCollizionSystem handles for generators, and power-ups get the same. Graded
        /// elements lose one step, and anything else is scored, matched against goals and pooled
        /// under its lowercased type name.
        /// </summary>
        private IEnumerator DestroyItem(float delay, GameEntity destroyEntity)
        {
            yield return new TaskWait(delay);

            if (_busyList.Contains(destroyEntity))
                _busyList.Remove(destroyEntity);

            if (destroyEntity.hasElementType && (destroyEntity.elementType.Value == ElementTypes.None ||
                                                 destroyEntity.elementType.Value == ElementTypes.Generator ||
                                                 destroyEntity.elementType.Value == ElementTypes.GeneratorBubble))
            {
                destroyEntity.ReplaceCollisionAnimation(TypeCollision.Ability);
                yield break;
            }
            
            if (destroyEntity.hasPowerUp)
            {
                destroyEntity.ReplaceCollisionAnimation(TypeCollision.Ability);
            }
            else if (destroyEntity.hasGradation)
            {
                // Once below zero the element is finished, so its hit budget entry is dropped.
                int gradation = destroyEntity.gradation.RemainingCount - 1;
                destroyEntity.ReplaceGradation(gradation);
                if (gradation < 0)
                    _busyGradationList.Remove(destroyEntity);
            }
            else if (destroyEntity.hasElementType)
            {
                _services.LevelController.AddCountStars(TypeStarHelper.GetStarPoints(destroyEntity.elementType.Value),
                    destroyEntity.elementType.Value);
                var elementType = destroyEntity.elementType.Value;
                _services.LevelController.MatchGoal(elementType);
                destroyEntity.RemoveAllComponents();
                _services.ItemEntity.PushEntity(destroyEntity, elementType.ToString().ToLower());
            }
        }
        
        /// <summary>
        /// Goals only need the type, state and gradation checks; other elements must also be
        /// uncoloured and not power-ups.
        /// </summary>
        private bool ElementIsGoalOrBlocker(GameEntity element)
        {
            if (_services.LevelController.IsGoal(element))
            {
                return ElementIsValidByType(element) && ElementIsValidByState(element) &&
                       ValidByGradation(element);
            }
            if (!element.hasColor && ElementIsValidByType(element) && ElementIsValidByState(element) && ValidByGradation(element) &&
                !element.hasPowerUp)
            {
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Fallback tier: only the state is checked, so coloured items and power-ups of any type
        /// qualify.
        /// </summary>
        private bool ElementIsCubeOrPowerUp(GameEntity element)
        {
            if ((element.hasColor || element.hasPowerUp) && ElementIsValidByState(element))
                return true;
            return false;
        }
        
        /// <summary>
        /// Needs no item position itself; the element actually targeted is the one looked up at the
        /// bubble's position and checked separately.
        /// </summary>
        private bool ElementIsBubbleAndGoal(GameEntity element)
        {
            return _services.LevelController.IsGoal(element) && element.hasBubble && !element.isDestroy &&
                   !element.isForceDestroy && !element.hasParent &&
                   !element.hasCollisionAnimation && element.isInteractive;
        }

        private bool ElementIsValidByType(GameEntity element)
        {
            return element.elementType.Value != ElementTypes.BigDropElement &&
                   element.elementType.Value != ElementTypes.DropElement &&
                   element.elementType.Value != ElementTypes.Teleport &&
                   element.elementType.Value != ElementTypes.Fireworks &&
                   element.elementType.Value != ElementTypes.Ufo &&
                   element.elementType.Value != ElementTypes.Detonator &&
                   element.elementType.Value != ElementTypes.DetonatorChild &&
                   element.elementType.Value != ElementTypes.Wall && !element.hasDropDown;
        }
        
        private bool ElementIsValidByState(GameEntity element)
        {
            return !element.isDestroy && !element.isForceDestroy && element.hasItemPosition && !element.hasParent &&
                   !element.hasCollisionAnimation && element.isInteractive;
        }

        /// <summary>
        /// Ungraded elements always pass. A plain gradation passes while RemainingCount is at least
        /// 0 and any reserved budget is not negative. A caged one passes while either count is at
        /// least 0 and any reserved budget is not negative.
        /// </summary>
        private bool ValidByGradation(GameEntity element)
        {
            bool oneGradation = element.hasGradation && !element.hasCageChildGradation &&
                                element.gradation.RemainingCount >= 0;
            bool twoGradation = element.hasGradation && element.hasCageChildGradation && 
                                (element.gradation.RemainingCount >= 0 || element.cageChildGradation.Count >= 0) &&
                                (!_busyGradationList.ContainsKey(element) || _busyGradationList[element] >= 0);

            if (oneGradation && _busyGradationList.ContainsKey(element))
                if (_busyGradationList[element] < 0)
                    oneGradation = false;

            return !element.hasGradation || oneGradation || twoGradation;
        }
    }
}
