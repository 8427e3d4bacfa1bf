/*
 * Gathers points from power-up matches into a charge and, once the charge reaches a target set by
 * the level config, turns a randomly chosen colored board item into a color compass power-up. Each
 * input that arrives while the total is below the target sends a particle from the matched item to
 * the ability container, and a progress event fires when that particle lands. When the board stops
 * moving and the charge is full, a coroutine locks touch, stops listening for board stops and
 * queues the animation and replacement tasks. After the compass's born animation, touch is
 * unlocked, points return to zero and progress is sent again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Entitas;
using Match2.Data;
using Match2.Tasks;
using Match2.Views;
using UnityEngine;
using ITask = Tasks.ITask;

namespace Match2.Services
{
   public class LevelAbilityService : BaseService
   {
       /// <summary>
       /// Set through SetLevelAbilityComponent, and holds the ability view and its container
       /// position; both input methods do nothing while it is null.
       /// </summary>
       private LevelAbilityComponent _abilityComponent;
       private IGroup<GameEntity> _colorGroup;
       private IGroup<GameEntity> _powerUp;
       /// <summary>
       /// Raw accumulated points, compared against _targetPointsCount and reset to zero only after
       /// the compass born animation.
       /// </summary>
       private float _totalPointsCount;
       /// <summary>
       /// The default of 7 is replaced by the level config value in Initialize.
       /// </summary>
       private float _targetPointsCount = 7f;
       private readonly OneListener<float> _onLevelAbilityChargeProhressChange = new OneListener<float>();
       private readonly OneListener _onLevelAbilityStart = new OneListener();
       private Color _levelAbilityColor;
       /// <summary>
       /// The last progress that was sent, a fraction from 0 to 1 computed in
       /// SendChargeProgressEvent.
       /// </summary>
       private float _levelAbilityProgress;
       /// <summary>
       /// True while a charge particle is in flight, and OnItemsCompleteMove will not start the
       /// ability during that time.
       /// </summary>
       private bool _isChargeEffectActive = false;
       /// <summary>
       /// True from the start of the ability until the compass born animation ends, and while it is
       /// set all point input is ignored.
       /// </summary>
       private bool _isLevelAbilityPlay = false;
       private const int LinePowerUpPoints = 2;
       private const int RadialPowerUpPoints = 3;
       private const int ColorPowerUpPoints = 3;
       /// <summary>
       /// Halves the points for each name in multi-name input and for every PlusPowerUpPoints call.
       /// </summary>
       private const float MultiplyIndex = 0.5f;
       private const float ChargeEffectDuration = 0.3f;

       public event Action<float> LevelAbilityProgressChange
       {
           add => _onLevelAbilityChargeProhressChange.Add(value);
           remove => _onLevelAbilityChargeProhressChange.Remove(value);
       }

       public event Action LevelAbilityStart
       {
           add => _onLevelAbilityStart.Add(value);
           remove => _onLevelAbilityStart.Remove(value);
       }

       public float LevelAbilityProgress => _levelAbilityProgress;

       protected override void Initialize()
       {
           base.Initialize();
           _colorGroup = _contexts.game.GetGroup(GameMatcher.Color);
           _powerUp = _contexts.game.GetGroup(GameMatcher.PowerUp);
           _services.GameBoardEvents.ON_STOP_FIELD += OnItemsCompleteMove;
           _targetPointsCount = _services.LevelConfig.GetLevelAbilityTargetPoints();
       }

       public override void Dispose()
       {
           _abilityComponent = null;
           _colorGroup = null;
           _services.GameBoardEvents.ON_STOP_FIELD -= OnItemsCompleteMove;
       }

       /// <summary>
       /// Runs on each board stop, and is skipped while the match is finishing or a charge particle
       /// is still flying.
       /// </summary>
       private void OnItemsCompleteMove()
       {
           if (!_services.Match2Finalization.Finish && !_isChargeEffectActive)
               TryStartLevelAbility();
       }

       /// <summary>
       /// Parks the view at its container and hides it until the ability plays; a null argument is
       /// ignored, so any earlier component stays in place.
       /// </summary>
       public void SetLevelAbilityComponent(LevelAbilityComponent component)
       {
           if (component == null)
               return;
           _abilityComponent = component;
           _abilityComponent.ItemView.transform.position = _abilityComponent.ContainerPosition;
           _abilityComponent.ItemView.gameObject.SetActive(false);
       }
       
       /// <summary>
       /// The charge effect is checked before points are added, so it plays when the total was
       /// below the target before this input. With several names each one is halved: LineBomb plus
       /// ColorBomb gives 2*0.5 + 3*0.5 = 2.5, while a single RadialBomb adds the full 3.
       /// </summary>
       public void PlusPowerUpPointsByInput(NameMatch[] names, Vector2Int position)
       {
           
           if(names.Length <= 0 || _abilityComponent == null)
               return;
           if (_isLevelAbilityPlay)
               return;
           
           TryChargeLevelAbility(position);
           if (names.Length > 1)
           {
               foreach (var name in names)
               {
                   var addPower = GetPowerUpPoints(name) * MultiplyIndex;
                   _totalPointsCount += addPower;
               }
           }
           else if(names.Length == 1)
           {
               var addPower = GetPowerUpPoints(names[0]);
               _totalPointsCount += addPower;
           }
       }

       /// <summary>
       /// The points are always halved, so one LineBomb adds 1.
       /// </summary>
       public void PlusPowerUpPoints(NameMatch name, Vector2Int position)
       {
           if (_isLevelAbilityPlay || _abilityComponent == null) return;
           var addPower = GetPowerUpPoints(name);
           addPower *= MultiplyIndex;
           TryChargeLevelAbility(position);
           _totalPointsCount += addPower;
       }

       /// <summary>
       /// The check uses the total from before the current points are added, so once the charge is
       /// full, further input adds points without a new particle.
       /// </summary>
       private void TryChargeLevelAbility(Vector2Int position)
       {
           if (_totalPointsCount < _targetPointsCount)
                PlayChargeEffect(position);
       }
       /// <summary>
       /// Unsubscribing from board stops keeps the ability from starting twice;
       /// UnlockGameBoardAfterBornAnimation subscribes again.
       /// </summary>
       private void TryStartLevelAbility()
       {
           if (_totalPointsCount >= _targetPointsCount && !_isLevelAbilityPlay
                && !_services.TeleportService.IsActiveTelepotrs)
           {
               _services.Task.TaskScheduler.Execute(StartLevelAbility(), TaskThreadExecute.Main);
               _services.GameBoardEvents.ON_STOP_FIELD -= OnItemsCompleteMove;
           }
       }

       /// <summary>
       /// Virtual so that a subclass can supply its own animation tasks for the ability view flying
       /// to the target.
       /// </summary>
       protected virtual AnimateApplyLevelAbilityTask GenerateAnimateApplyLevelAbilityTask(
        AbilityItemView laView, Views.BaseItemView targetView)
       {
           return new AnimateApplyLevelAbilityTask(laView, targetView);
       }

       protected virtual FinalizeAnimateLevelAbilityTask GetFinalizeAnimateLevelAbilityTask(AbilityItemView laView,
        Views.BaseItemView targetView)
       {
           return new FinalizeAnimateLevelAbilityTask(laView, targetView);
       }
       
       /// <summary>
       /// Flags, sound and touch lock are set right away, and the rest runs in queue order: animate
       /// the ability view to the target, replace the target with the compass, finish the
       /// animation, then hide the ability view. The coroutine ends at once because all later work
       /// sits in the queue.
       /// </summary>
       private IEnumerator StartLevelAbility()
       {
           _onLevelAbilityStart.SafeInvoke();
           _services.SoundService.Play(SoundName.LevelAbilityUse);
           _isLevelAbilityPlay = true;
           _services.GameBoard.LockTouch = true;
           var randomEntity = GetReplaceableCube();
           var targetView = _services.ItemViews.Pool.Get(randomEntity);
           _abilityComponent.ItemView.gameObject.SetActive(true);
           _abilityComponent.ItemView.Animation = ItemAnimations.Active.ToString();
           var tasks = new List<ITask>
           {
               GenerateAnimateApplyLevelAbilityTask(_abilityComponent.ItemView, targetView),
               new ActionTask(() =>
               {
                   CreateColorCompass(randomEntity);
               }, TaskThreadExecute.Main),
               GetFinalizeAnimateLevelAbilityTask(_abilityComponent.ItemView, targetView),
               new ActionTask(ResetLevelAbilityPosition, TaskThreadExecute.Main),
           };
           _services.Task.TaskScheduler.QueueTask(new TaskQueue(tasks));
           yield break;
       }

       /// <summary>
       /// The element type is read before RemoveAllComponents clears it, and its lowercase name is
       /// the key under which the emptied entity goes back to the pool. The compass takes the old
       /// entity's position and a color picked by config weights, and the length of its born
       /// animation decides when touch unlocks.
       /// </summary>
       private void CreateColorCompass(GameEntity destroyEntity)
       {
           var oldType = destroyEntity.elementType.Value;
           var colorCompass = _services.ItemEntity.CreateColorPowerUp(PowerUp.ColorCompass,
               destroyEntity.itemPosition.Value, GetColor());
           destroyEntity.RemoveAllComponents();
           _services.ItemEntity.PushEntity(destroyEntity, oldType.ToString().ToLower());
           var colorCompassView = _services.ItemViews.Pool.Get(colorCompass);
           colorCompassView.Animation = ItemAnimations.Born.ToString();
           _services.Task.TaskScheduler.Execute(UnlockGameBoardAfterBornAnimation(colorCompassView.AnimationLength), 
               TaskThreadExecute.Main);
       }

       /// <summary>
       /// Waits for the born animation, then undoes what StartLevelAbility set and zeroes the
       /// points, so the progress event sends 0.
       /// </summary>
       private IEnumerator UnlockGameBoardAfterBornAnimation(float duration)
       {
           yield return new TaskWait(duration);
           _services.GameBoard.LockTouch = false;
           _services.GameBoardEvents.ON_STOP_FIELD += OnItemsCompleteMove;
           _isLevelAbilityPlay = false;
           _totalPointsCount = 0;
           SendChargeProgressEvent();
       }

       /// <summary>
       /// A candidate must have a color and a position, be interactive, not be marked destroy or
       /// force destroy, and not be in a collision animation. Items that Match.FindSurroundingItems
       /// collects from the power-up entities are removed from both lists. Items with no possible
       /// power-up type are preferred, then those with one, then any surrounding item, and null is
       /// returned when all three lists are empty. Every pooled list is pushed back before
       /// returning.
       /// </summary>
       private GameEntity GetReplaceableCube()
       {
           GameEntity replaceableEntity = null;
           var items = ListPool<GameEntity>.Pop();
           var replaceableItems = ListPool<GameEntity>.Pop();
           var replaceableWithPowerUpItems = ListPool<GameEntity>.Pop();
           var notReplaceableItems = ListPool<GameEntity>.Pop();
           var listWithExclude = ListPool<GameEntity>.Pop();
           _colorGroup.GetEntities(items);
           _powerUp.GetEntities(notReplaceableItems);
           foreach (var item in items)
           {
               if (item.color.PossiblePowerUpType == PossiblePowerUpTypes.None)
               {
                   if (item.hasColor && item.hasItemPosition && !item.isDestroy && !item.isForceDestroy &&
                       !item.hasCollisionAnimation && item.isInteractive)
                       replaceableItems.Add(item);
               }
               else if (item.hasColor && item.hasItemPosition && !item.isDestroy && !item.isForceDestroy &&
                        !item.hasCollisionAnimation && item.isInteractive)
                    replaceableWithPowerUpItems.Add(item);
           }
           _services.Match.FindSurroundingItems(notReplaceableItems, listWithExclude);
           foreach (var item in listWithExclude)
           {
               if (replaceableItems.Contains(item))
                   replaceableItems.Remove(item);
               if (replaceableWithPowerUpItems.Contains(item))
                   replaceableWithPowerUpItems.Remove(item);
           }
           if (replaceableItems.Count > 0)
               replaceableEntity = replaceableItems[UnityEngine.Random.Range(0, replaceableItems.Count)];
           else if(replaceableWithPowerUpItems.Count > 0)
               replaceableEntity = replaceableWithPowerUpItems[UnityEngine.Random.Range(0,replaceableWithPowerUpItems.Count)];
           else if(listWithExclude.Count > 0)  
                replaceableEntity = listWithExclude[UnityEngine.Random.Range(0,listWithExclude.Count)];       
           ListPool<GameEntity>.Push(items);
           ListPool<GameEntity>.Push(replaceableItems);
           ListPool<GameEntity>.Push(replaceableWithPowerUpItems);
           ListPool<GameEntity>.Push(notReplaceableItems);
           ListPool<GameEntity>.Push(listWithExclude);
           return replaceableEntity;
       }

       /// <summary>
       /// Leaves the view in the same state SetLevelAbilityComponent does: at the container,
       /// hidden, now with the idle animation.
       /// </summary>
       private void ResetLevelAbilityPosition()
       {
           _abilityComponent.ItemView.transform.position = _abilityComponent.ContainerPosition;
           _abilityComponent.ItemView.Animation = ItemAnimations.Idle.ToString();
           _abilityComponent.ItemView.gameObject.SetActive(false);
       }

       /// <summary>
       /// The particle starts at the view of the item at startPosition and moves to the container
       /// over ChargeEffectDuration, 0.3 seconds; OnChargeAnimationEnd waits the same time before
       /// cleaning up.
       /// </summary>
       private void PlayChargeEffect(Vector2Int startPosition)
       {
           _isChargeEffectActive = true;
           var item = _contexts.game.GetEntityWithItemPosition(startPosition);
           var itemView = _services.ItemViews.Pool.Get(item);
           var chargeEffect = _services.ParticleViews.Pool.Pop(TypeParticle.LevelAbilityChargeFX);
           chargeEffect.gameObject.SetActive(false);
           chargeEffect.transform.position = itemView.transform.position;
           chargeEffect.gameObject.SetActive(true);
           chargeEffect.transform.DOMove(_abilityComponent.ContainerPosition, ChargeEffectDuration);
           _services.Task.TaskScheduler.Execute(OnChargeAnimationEnd(ChargeEffectDuration, chargeEffect), 
               TaskThreadExecute.Main);
       }

       /// <summary>
       /// Once the flight ends, the particle goes back to its pool, progress is sent with the
       /// points already added, and board stops are listened to again.
       /// </summary>
       private IEnumerator OnChargeAnimationEnd(float duration, ParticleItemView chargeEffect)
       {
           yield return new TaskWait(duration);
           _services.SoundService.Play(SoundName.LevelAbilityCharge);
           _services.ParticleViews.Pool.Push(chargeEffect);
           SendChargeProgressEvent();
           _isChargeEffectActive = false;
           _services.GameBoardEvents.ON_STOP_FIELD += OnItemsCompleteMove;
       }

       private void SendChargeProgressEvent()
       {
           // The total is clamped to the target and then divided by it: a total of 8.5 with a
           // target of 7 gives 7/7 = 1, and a total of 3.5 gives 0.5.
           _levelAbilityProgress = Math.Min(_targetPointsCount, _totalPointsCount);
           _levelAbilityProgress = _levelAbilityProgress / _targetPointsCount;
           _onLevelAbilityChargeProhressChange.SafeInvoke(_levelAbilityProgress);
       }

       /// <summary>
       /// Only the three bomb types score; any other name adds 0, but it still launches the charge
       /// effect.
       /// </summary>
       private float GetPowerUpPoints(NameMatch name)
       {
           switch (name)
           {
               case NameMatch.LineBomb:
                   return LinePowerUpPoints;
               case NameMatch.ColorBomb:
                   return ColorPowerUpPoints;
               case NameMatch.RadialBomb:
                   return RadialPowerUpPoints;
               default:
                   return 0;
           }
       }

       /// <summary>
       /// The index from GetRandomValue selects the config entry whose weight slot was hit, so the
       /// entries and their weights stay in the same order.
       /// </summary>
       private ElementColors GetColor()
       {
           var percentType = _services.LevelConfig.GetLevelAbilityPercentColor();
           var weights = ListPool<float>.Pop();
           foreach (var element in percentType)
           {
               weights.Add(element.percent);
           }

           var index = GetRandomValue(weights.ToArray());
           ListPool<float>.Push(weights);
           return percentType[index].color;
       }

       /// <summary>
       /// The weights are copied first so the caller's array is left unchanged. The copy becomes
       /// cumulative, and the first index whose value is at least a random value in 0..1 wins:
       /// weights 1 and 3 become 0.25 and 1, so 0.2 picks 0 and 0.6 picks 1. An empty array returns
       /// -1.
       /// </summary>
       public int GetRandomValue(float[] arr)
       {
           int returnIndex = -1;
           var copiedArr = new float[arr.Length];
           Array.Copy(arr, copiedArr, arr.Length);
           ConvertWeightsToProbabilitiesDistribution(copiedArr);
           float tmp = UnityEngine.Random.value;
           for (int i = 0; i < copiedArr.Length; i++)
           {
               if (tmp <= copiedArr[i])
               {
                   returnIndex = i;
                   break;
               }
           }
           return returnIndex;
       }

       /// <summary>
       /// Works in place: each slot holds its share of the sum plus all earlier shares, so 2, 2, 4
       /// become 0.25, 0.5, 1. The last slot is forced to 1 so that float rounding cannot leave it
       /// below the random value. A null or empty array is left untouched.
       /// </summary>
       private void ConvertWeightsToProbabilitiesDistribution(float[] weights)
       {
           if (weights == null || weights.Length < 1)
           {
               return;
           }
           int length = weights.Length;
           float sum = 0;
           for (int i = 0; i < length; i++)
           {
               sum += weights[i];
           }

           weights[0] /= sum;
           for (int i = 1; i < length; i++)
           {
               weights[i] = weights[i] / sum + weights[i - 1];
           }
           weights[length - 1] = 1;
       }
   }
}
