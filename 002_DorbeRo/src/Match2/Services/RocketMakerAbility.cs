/*
 * Implements an ability that turns every item sharing the tapped item's colour into a rocket. A
 * valid tap starts a coroutine on the main thread that releases those items in three waves, half a
 * second apart. For each item it creates a line power-up entity and flies its view from the tapped
 * item along a curved path. On arrival it destroys the item and counts it toward a level goal when
 * one is open. When the last rocket lands, all rockets are triggered together, the effects go back
 * to their pool and the ability reports completion.
 */
namespace Match2.Services
{
    using Data;
    using DG.Tweening;
    using Tasks;
    using UnityEngine;
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using Views;

    public class RocketMakerAbility : BaseAbilityLogic
    {
        /// <summary>
        /// Scales world distance per column step in GetWayPoint; it is also the divisor for the
        /// second waypoint's x offset.
        /// </summary>
        private const float ViewGap = 1.3f;
        /// <summary>
        /// Number of waves the items are split into.
        /// </summary>
        private const int MaxGenerationCount = 3;

        public RocketMakerAbility()
        {
        }

        /// <summary>
        /// Only an existing, coloured, interactive item can start the ability.
        /// </summary>
        public override bool IsTapValid(GameEntity targetEntity)
        {
            return targetEntity != null && targetEntity.hasColor && targetEntity.isInteractive;
        }

        protected override void LaunchAbility()
        {
            MakeSingleRockets(_touchEntity);
        }

        /// <summary>
        /// Collects every coloured entity whose colour matches the tapped one, the tapped item
        /// included, and hands the list to a coroutine run on the main thread.
        /// </summary>
        private void MakeSingleRockets(GameEntity destroyEntity)
        {
            if (destroyEntity == null)
            {
                return;
            }

            var color = destroyEntity.color.Value;

            var group = _contexts.game.GetGroup(GameMatcher.Color).GetEntities();
            var sameColor = group.Where(x => x.color.Value == color).ToList();

            _services.Task.TaskScheduler.Execute(PlaceRocketGroups(sameColor), TaskThreadExecute.Main);
        }

        private IEnumerator PlaceRocketGroups(List<GameEntity> sameColor)
        {
            var touchPosition = _touchEntity.itemPosition.Value;

            // Moving the tapped item to the end of the list places it in the final wave.
            var lastElement = sameColor.FirstOrDefault(x => x.itemPosition.Value == touchPosition);
            sameColor.Remove(lastElement);
            sameColor.Add(lastElement);

            var effectsList = new List<ParticleItemView>();
            var rocketList = new List<GameEntity>();

            var addedItemsCount = 0; 
            // Wave size is the count divided by three, rounded down, and the final wave also takes
            // the remainder. Example: 10 items give waves of 3, 3 and 4. With 2 items cellPart is
            // 0, so the first two waves are empty and the last wave takes both.
            var cellPart = sameColor.Count / MaxGenerationCount;

            var currentRocketsCount = 0;
            // Each item gets one rocket, so completion waits for this many arrivals.
            var targetRocketsCount = sameColor.Count;

            var currentGenerationIndex = 0;

            for (var i = 0; i < MaxGenerationCount; i++)
            {
                currentGenerationIndex++;

                // Waves alternate the ability view's animation: left, then right, then left.
                var animationName = i % 2 == 0 ? "ActiveLeft" : "ActiveRight";
                _selectAbility.AnimationWithoutRebind = animationName;

                var iterationDestroyList = new List<GameEntity>();

                // An index joins the current wave when it lies from addedItemsCount up to, but not
                // including, addedItemsCount + cellPart. In the final wave it joins at any index
                // from addedItemsCount on.
                for (int currentElementIndex = 0; currentElementIndex < sameColor.Count; currentElementIndex++)
                {
                    //Увеличиваем количество выбранных элементов для 3 генерации до максимального значения
                    if (currentGenerationIndex == MaxGenerationCount
                        && currentElementIndex > addedItemsCount - 1
                        || currentElementIndex > addedItemsCount - 1
                        && currentElementIndex < addedItemsCount + cellPart)
                    {
                        iterationDestroyList.Add(sameColor[currentElementIndex]);
                    }
                }

                addedItemsCount += cellPart;

                // The flight sound plays once per non-empty wave, not once per rocket.
                if (iterationDestroyList.Count > 0) {
                    _services.SoundService.Play(SoundName.PowerUpFlight, 1, false);
                }
                foreach (var destroyItem in iterationDestroyList)
                {
                    _services.LevelController.MatchGoal(destroyItem.elementType.Value);

                    // Integer Range excludes its upper bound, so this picks Direction value 0 or
                    // 1.
                    var randomDirection = (Direction)UnityEngine.Random.Range(0, 2);
                    // The item's current position is stored as its previous position, which the
                    // path, the angle and the arrival check all read.
                    destroyItem.ReplaceItemPreviousPosition(destroyItem.itemPosition.Value);
                    var linePowerUp = _services.ItemEntity.CreateLinePowerUp((Vector2)destroyItem.itemPosition.Value, randomDirection, true);
                    linePowerUp.AddPowerUpAnimation(Combination.None, false, false);

                    var rocketView = _services.ItemViews.Pool.Get(linePowerUp) as LineBombView;
                    rocketView.transform.position = _touchView.transform.position;
                    // Each rocket starts small at the tapped item's view and grows to full scale
                    // during its flight.
                    rocketView.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);

                    var pointView = _services.ItemViews.Pool.Get(destroyItem);

                    var preview = destroyItem.itemPreviousPosition.Value;
                    var touchDestroyPosition = touchPosition;

                    // Both rows are flipped with Mathf.Abs(y - 8) before subtracting. The
                    // resulting offset from the tapped item to the target sets the rocket's
                    // starting rotation.
                    preview = new Vector2Int(preview.x, Mathf.Abs(preview.y - 8));
                    touchDestroyPosition = new Vector2Int(touchDestroyPosition.x, Mathf.Abs(touchDestroyPosition.y - 8));

                    preview -= touchDestroyPosition;
                    var angle = new Vector3(0, 0, GetAngle(Vector2.zero, preview, randomDirection));
                    rocketView.transform.localRotation = Quaternion.Euler(angle);

                    var wayPoints = GetWayPoint((Vector2)touchPosition, (Vector2)destroyItem.itemPreviousPosition.Value, pointView);
                    // Each flight takes a random 0.7 to 1.2 seconds. The rotation and scale tweens
                    // use the same time, so they end together with the path.
                    var moveSpeed = Random.Range(0.7f, 1.2f);

                    var moveDuration = rocketView.transform
                        .DOPath(wayPoints, moveSpeed, PathType.CatmullRom, PathMode.Sidescroller2D, 10, Color.blue)
                        .SetEase(Ease.InOutCirc)
                        .Duration();

                    rocketView.transform.DOLocalRotate(Vector3.zero, moveSpeed).SetEase(Ease.InOutCirc);
                    rocketView.transform.DOScale(Vector3.one, moveSpeed).SetEase(Ease.InOutCirc);

                    rocketView.Tail.gameObject.SetActive(true);

                    rocketList.Add(linePowerUp);
                    var destoryItemEntity = destroyItem;
                    // Runs once the path duration has passed. The true argument makes the delay
                    // ignore Time.timeScale.
                    DOVirtual.DelayedCall(moveDuration, () =>
                    {
                        // The arrival at the tapped item's own cell switches the ability view to
                        // its Destroy animation.
                        if (destoryItemEntity.itemPreviousPosition.Value == touchPosition)
                        {
                            _selectAbility.AnimationWithoutRebind = "Destroy";
                        }

                        var destroyFX = _services.ParticleViews.Pool.Pop(TypeParticle.RocketMakerAbilityDestroyFX);
                        effectsList.Add(destroyFX);
                        destroyFX.transform.position = rocketView.transform.position;
                        destroyFX.Play();

                        rocketView.Tail.gameObject.SetActive(false);

                        var elementType = destoryItemEntity.elementType.Value;

                        var goal = Match2Events.LevelGoal
                            .FirstOrDefault(x => x.Color == destoryItemEntity.color.Value);

                        // If a goal of this colour is still open, the item is flagged and passed
                        // to GoalService with the matching HUD target. Otherwise it is stripped of
                        // components and pushed back to the item pool under its lowercased element
                        // type name.
                        if (goal != null && goal.CountGoal > 0)
                        {
                            var targetGoal = _services.Match2Finalization.ViewHud.ListTarget
                                .Find(x => x.LevelGoalInfo.Color == destoryItemEntity.color.Value);

                            destoryItemEntity.isGoal = true;
                            destoryItemEntity.isDestroy = true;
                            _services.GoalService.GoalComplete(destoryItemEntity, targetGoal);
                        }
                        else
                        {
                            _services.LevelController.MatchGoal(destoryItemEntity.color.Value);

                            destoryItemEntity.RemoveAllComponents();
                            _services.ItemEntity.PushEntity(destoryItemEntity, elementType.ToString().ToLower());
                        }

                        // Flight times are random, so whichever rocket arrives last, from any
                        // wave, triggers LaunchRockets.
                        currentRocketsCount++;
                        if (currentRocketsCount == targetRocketsCount) {
                            this.LaunchRockets(effectsList, rocketList);
                        }
                    }, true);
                }
                
                // Waits half a second before the next wave, while the arrival callbacks of earlier
                // waves keep firing.
                yield return new TaskWait(0.5f);
            }
        }

        /// <summary>
        /// Fires all rockets at once by giving each rocket entity an Ability collision animation.
        /// It then returns the arrival effects to their pool, empties both lists and reports the
        /// ability complete.
        /// </summary>
        private void LaunchRockets(List<ParticleItemView> effectsList, List<GameEntity> rocketsList) {
            foreach (var rocketEntity in rocketsList)
            {
                rocketEntity.ReplaceCollisionAnimation(TypeCollision.Ability);
            }

            foreach (var effect in effectsList)
            {
                _services.ParticleViews.Pool.Push(effect);
            }

            rocketsList.Clear();
            effectsList.Clear();
            
            Complete(AbilityId.RocketMaker);
        }

        /// <summary>
        /// Returns the angle of B relative to A in degrees, truncated to an int before conversion.
        /// Example: A at zero and B at (1,1) give 45, which stays 45 for Horizontal and becomes -45
        /// for Vertical.
        /// </summary>
        public int GetAngle(Vector2 A, Vector2 B, Direction direction)
        {
            double unsignedAngle = global::System.Math.Atan2(B.y, B.x) - global::System.Math.Atan2(A.y, A.x);
            unsignedAngle = unsignedAngle * 180 / global::System.Math.PI;
            unsignedAngle = ConvertAngleToRocketAngle((int)unsignedAngle, direction);
            return (int)unsignedAngle;
        }

        /// <summary>
        /// Horizontal folds the angle into the range -90 to 90 by adding or subtracting 180, so 135
        /// becomes -45 and -135 becomes 45. Vertical moves it by 90 toward the opposite sign, so 30
        /// becomes -60 and 0 becomes 90. Any other direction yields 0.
        /// </summary>
        private int ConvertAngleToRocketAngle(int value, Direction direction)
        {
            if (direction == Direction.Vertical)
            {
                return value > 0 ? value - 90 : value + 90;
            }
            else if (direction == Direction.Horizontal)
            {
                if (value > 0)
                {
                    return value > 90 ? value - 180 : value;
                }
                else
                {
                    return value >= -90 ? value : value + 180;
                }
            }
            return 0;
        }

        /// <summary>
        /// Builds four path points from the tapped item's view to the target view, all at the tap's
        /// z. Column distance comes from the grid positions, while the offsets are applied to world
        /// positions.
        /// </summary>
        private Vector3[] GetWayPoint(Vector2 startPoint, Vector2 targetPoint, BaseItemView targetPointView)
        {
            var wayPoint = new Vector3[4];

            var isTargetBehind = targetPoint.x < startPoint.x; //определяем позицию относительно тачпоинта

            int axisUnits = (int)Mathf.Abs(targetPoint.x - startPoint.x); //Определяем расстояние до осевого тайла

            // A target in the tapped item's own column is treated as one column away, ahead of the
            // tap.
            if (axisUnits == 0)
            {
                axisUnits = 1;
                isTargetBehind = false;
            }

            var touchPosition = _touchView.transform.position;

            // Example: a target two columns away gives a distance of 3.1. Point 0 then sits 0.775
            // to the side, point 1 about 2.38 and point 2 3.1, and points 0 and 1 rise 3.1, so
            // farther targets get lower arcs.
            var distance = ViewGap * axisUnits + 0.5f;

            var touchPointBackOffsetX = distance / 4; // смещение тачпоинта (назад если значение отрицательное)
            var OnBackOffsetX = distance / ViewGap; // смещение от центра осевой линии (прямо)
            var defaultOffsetX = distance; //смещение тачпоинта (вперед)

            var touchPointBackOffsetY = 3.5f - 0.2f * axisUnits; //поднимаем вверх из-за смещения вперед
            var OnBackOffsetY = 3.5f - 0.2f * axisUnits; //поднимаем вверх из-за смещения назад

            // A target to the left mirrors all three x offsets.
            if (isTargetBehind)
            {
                touchPointBackOffsetX = -touchPointBackOffsetX;
                OnBackOffsetX = -OnBackOffsetX;
                defaultOffsetX = -defaultOffsetX;
            }

            wayPoint[0] = new Vector3(
                (touchPosition.x + touchPointBackOffsetX),
                touchPosition.y + touchPointBackOffsetY,
                touchPosition.z);
            wayPoint[1] = new Vector3(
                (touchPosition.x + OnBackOffsetX),
                touchPosition.y + OnBackOffsetY,
                touchPosition.z);
            // Point 2 sits halfway in height between point 1 and the target view.
            wayPoint[2] = new Vector3(
                (touchPosition.x + defaultOffsetX),
                (targetPointView.transform.position.y + wayPoint[1].y) / 2,
                touchPosition.z);
            wayPoint[3] = targetPointView.transform.position;

            return wayPoint;
        }
    }
}
