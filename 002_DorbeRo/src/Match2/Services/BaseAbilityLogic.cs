/*
 * Shared lifecycle of a single ability. Initialize stores the id and context, Select and Unselect
 * track the button view, and subclasses supply IsTapValid and LaunchAbility. Play marks the
 * ability active and signals that a power-up has started. It then flies the button view along a
 * curved path to the tapped item, plays a pooled tap particle there, and calls LaunchAbility 0.75
 * s later. Subclasses end with Complete, which resets the active and selected state and, for
 * ColorMagnet and Hammer, signals that the power-up has ended.
 */
using Match2.Data;
using Match2.Tasks;
using Match2.Utilities;
using Match2.Views;
using System.Collections;
using UnityEngine;
using DG.Tweening;

namespace Match2.Services
{
    public abstract class BaseAbilityLogic
    {
        #region Private field
        protected ServicesContext _services = null;
        protected Contexts _contexts = null;
        /// <summary>
        /// The button view stored by Select; Play and subclasses animate it, so Play requires
        /// Select to have been called first.
        /// </summary>
        protected AbilityItemView _selectAbility=null;
        /// <summary>
        /// Set by Play and read by subclasses when LaunchAbility runs after the delay.
        /// </summary>
        protected GameEntity _touchEntity =null;
        protected BaseItemView _touchView=null;
        #endregion

        #region Public property
        public bool IsSelected { get; private set; }
        public bool IsActive { get; private set; }
        public AbilityId Id { get; private set; }
        #endregion

        #region Public method
        public virtual void Initialize(AbilityId id, Contexts contexts, ServicesContext services)
        {
            Id = id;
            _contexts = contexts;
            _services = services;
        }

        public virtual void Dispose()
        {
            _services.GameBoardEvents.ON_SYSTEMS_UPDATED -= OnSystemsUpdate;
            _contexts = null;
            _services = null;
        }

        public void Select(AbilityItemView view)
        {
            IsSelected = true;
            _selectAbility = view;
        }

        public void Unselect()
        {
            _selectAbility = null;
            IsSelected = false;
        }

        public virtual void Play(GameEntity targetEntity)
        {
            _services.SoundService.Play(SoundName.AbilityGet, 1);
            _services.GameBoardEvents.OnPowerUp(true);
            // Set before the tweens start so AbilityService rejects further selections and plays
            // during the flight.
            IsActive = true;

            _touchEntity = targetEntity;
            _touchView = _services.ItemViews.Pool.Get(_touchEntity);

            var pathPosition = GetPath(_selectAbility, _touchView.transform.position);
            _selectAbility.gameObject.SetActive(true);
            _selectAbility.AnimationWithoutRebind = "Fly";
            // The view follows a Catmull-Rom curve for 1 s while its scale and rotation settle
            // over 0.75 s.
            _selectAbility.transform.DOPath(pathPosition, 1f, PathType.CatmullRom);
            _selectAbility.transform.DOScale(Vector3.one, 0.75f);
            _selectAbility.transform.DORotate(Vector3.zero, 0.75f, RotateMode.Fast);

            // The tap effect runs as a coroutine on the main thread and overlaps the flight.
            _services.Task.TaskScheduler.Execute(PlayTapEffect(_touchView.transform.position), TaskThreadExecute.Main);

            // LaunchAbility fires at 0.75 s, when scale and rotation finish and before the 1 s
            // path ends; the true argument makes the delay ignore Unity's time scale.
            DOVirtual.DelayedCall(0.75f, () =>
            {
                LaunchAbility();
            }, true);
        }


        /// <summary>
        /// Only ColorMagnet and Hammer clear the power-up flag here; any other id leaves it
        /// unchanged.
        /// </summary>
        public void UpdateStatusPowerUp(AbilityId id)
        {
            if (id == AbilityId.ColorMagnet || id == AbilityId.Hammer)
            {
                _services.GameBoardEvents.OnPowerUp(false);
            }
        }

        #endregion

        public abstract bool IsTapValid(GameEntity targetEntity);
        protected abstract void LaunchAbility();

        #region Private method
        private void OnSystemsUpdate()
        {
            _services.GameBoardEvents.ON_FINISH_PLAY_POWER_UP -= OnSystemsUpdate;
            _services.GameBoardEvents.ON_SYSTEMS_UPDATED -= OnSystemsUpdate;
            _services.GameBoardEvents.OnPowerUp(false);
        }

        private IEnumerator PlayTapEffect(Vector3 position)
        {
            var tapEffect = _services.ParticleViews.Pool.Pop(TypeParticle.AbilityTapEffect);
            tapEffect.transform.position = position;
            tapEffect.PlayHead();
            // The particle goes back to the pool after its head system's configured duration.
            yield return new TaskWait(tapEffect.HeadParticleSystem.main.duration);
            _services.ParticleViews.Pool.Push(tapEffect);
        }

        /// <summary>
        /// The target is converted by CameraHelper, and the control point lies three quarters of
        /// the way from the button to the target, lowered by 0.7. Example: button (0,0), target
        /// (4,4) gives a midpoint of (2,2), then (3,3), and the path [(3,2.3), (4,4)].
        /// </summary>
        private Vector3[] GetPath(AbilityItemView view, Vector3 touchViewPosition)
        {
            touchViewPosition = CameraHelper.ConvertLocationObjectPosition(touchViewPosition);
            var pathPosition = new Vector3[2];
            var cP = (touchViewPosition + view.transform.position) / 2;
            var midP = (touchViewPosition + cP) / 2;
            pathPosition[0] = new Vector3(midP.x, midP.y - 0.7f, midP.z);
            pathPosition[1] = touchViewPosition;

            return pathPosition;
        }
        #endregion

        /// <summary>
        /// Ends the ability's turn, leaving it unselected with no target and no button view.
        /// </summary>
        protected void Complete(AbilityId id)
        {
            UpdateStatusPowerUp(id);
            IsActive = false;
            _touchEntity = null;
            _selectAbility = null;
            IsSelected = false;
        }

        /// <summary>
        /// Credits the goal for the entity's color and returns the entity to the pool under the key
        /// "cell"; the entity must carry a color component.
        /// </summary>
        protected void DestroyCube(GameEntity entity)
        {
            _services.LevelController.MatchGoal(entity.color.Value);
            _services.ItemEntity.PushEntity(entity, ElementTypes.Cell.ToString().ToLower());
        }
    }
}
