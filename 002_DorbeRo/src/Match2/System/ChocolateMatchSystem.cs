/*
 * Grows chocolate after a move that damaged none. It reacts to colored entities gaining Destroy or
 * ForceDestroy, but acts only once per move count change reported by OnEditCountMoves. During a
 * Drag match, chocolates next to destroyed entities get a none-type collision animation, and any
 * hit chocolate cancels growth. When a power-up is playing, the decision waits for
 * ON_FINISH_PLAY_POWER_UP. At that point chocolate grows only if the number of intact chocolates
 * still equals the last recorded count. Create asks the chocolate service to add chocolate and
 * adds the number it reports to that count.
 */
using Entitas;
using Match2.Services;
using System.Collections.Generic;
using System.Linq;

namespace Match2.System
{
    public class ChocolateMatchSystem : BaseReactiveSystem
    {

        private TriggerOnEvent<GameEntity>[] _triggerOnEvent;
        private IGroup<GameEntity> _elements;
        private List<GameEntity> _listElements;
        /// <summary>
        /// True while subscribed to the power-up finish event, so the handler is added only once
        /// per power-up.
        /// </summary>
        private bool _isPlayPowerUp;
        /// <summary>
        /// Chocolate count used to tell whether a power-up damaged any chocolate.
        /// </summary>
        private int _countChocolate;
        private bool _isEditCountMoves;
        private bool _isCreate = true;
        /// <summary>
        /// Guards a one-time count of board chocolate on the first Execute.
        /// </summary>
        private bool _isCostil;

        public ChocolateMatchSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services) 
        {
            _listElements = new List<GameEntity>();
            _elements = _gameContext.GetGroup(GameMatcher.ElementType);
            _services.LevelController.OnEditCountMoves += OnEditCountMoves;
            _countChocolate = 0;
            _isCostil = false;
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            if (_triggerOnEvent == null)
            {
                _triggerOnEvent = new TriggerOnEvent<GameEntity>[]
                {
                    GameMatcher.ForceDestroy.Added(),
                    GameMatcher.Destroy.Added()
                };

            }

            return Entitas.CollectorContextExtension.CreateCollector(context, _triggerOnEvent);
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasColor;
        }

        
        void OnEditCountMoves(int count)
        {
            _isEditCountMoves = true;
        }
        
        protected override void Execute(List<GameEntity> entities)
        {
            if (!_isCostil)
            {
                _elements.GetEntities(_listElements);
                _countChocolate = _listElements.Where(x => x.elementType.Value == Data.ElementTypes.Chocolate).ToList().Count;
                _isCostil = true;
            }
            // Destroy batches between move count changes are ignored; the flag is consumed below
            // so only the first batch after a change is handled.
            if (!_isEditCountMoves)
            {
                return;
            }

            _isEditCountMoves = false;
            
            if (_services.GameBoardEvents.IsPlayPowerUp && !_isPlayPowerUp)
            {
                _isPlayPowerUp = true;
                _services.GameBoardEvents.ON_FINISH_PLAY_POWER_UP += CheckPowerUpIsActive;
            }

            // While a power-up plays, every batch returns here; the pending flag is already
            // cleared, so the finish handler makes the growth decision instead.
            if (_services.GameBoardEvents.IsPlayPowerUp)
            {
                return;
            }

            _elements.GetEntities(_listElements);
            var chocolates = _listElements.Where(x => x.elementType.Value == Data.ElementTypes.Chocolate).ToList();
            _countChocolate = chocolates.Count;
            _isCreate = true;

            foreach (var chocolate in chocolates)
            {
                // Only Drag input damages adjacent chocolate here. The replaced collision
                // animation is the component ChocolateCollisionSystem reacts to.
                if (_gameContext.gameBoardEntity.hasInputMatch && _gameContext.gameBoardEntity.inputMatch.TypeMatch == TypeMatch.Drag && _services.Match.IsNeighbor(chocolate, entities))
                {
                    chocolate.ReplaceCollisionAnimation( TypeCollision.none);
                    _countChocolate--;
                    _isCreate = false;
                }
                else if (entities.FindAll(x => x.hasElementType && x.elementType.Value == Data.ElementTypes.Chocolate).Count > 0) 
                {
                    _isCreate = false;
              }
            }

            // Growth is skipped while a finish handler is pending.
            if (_isCreate && !_isPlayPowerUp)
            {
                Create();
            }
        }

        private void CheckPowerUpIsActive()
        {
            _elements.GetEntities(_listElements);
            // Counts chocolates still untouched: no collision animation, not flagged Destroy or
            // ForceDestroy, and interactive. If 4 were recorded and 4 remain untouched, chocolate
            // grows; if 3 remain, one was hit and growth is skipped.
            var countChocolateMatch = _listElements.Where(x => x.elementType.Value == Data.ElementTypes.Chocolate && !x.hasCollisionAnimation && !x.isDestroy && 
                                                               !x.isForceDestroy && x.isInteractive).ToList().Count;
            if (_countChocolate == countChocolateMatch)
            {
                Create();
            }
            // The handler unsubscribes itself, so the next power-up needs a new subscription from
            // Execute.
            _services.GameBoardEvents.ON_FINISH_PLAY_POWER_UP -= CheckPowerUpIsActive;
            _isPlayPowerUp = false;
        }

        private void Create()
        {
            var elements = _gameContext.GetGroup(GameMatcher.ElementType).GetEntities();
            var chocolates = elements.Where(x => x.hasElementType && x.elementType.Value == Data.ElementTypes.Chocolate).ToList();
            
            var count = 0;
            // The service reports through count how many chocolates it added.
            _services.ChocolateService.TryAddChocolate(chocolates, ref count);
            _countChocolate += count;
        }
    }
}
