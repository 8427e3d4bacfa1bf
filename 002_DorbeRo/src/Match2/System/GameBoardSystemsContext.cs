/*
 * Assembles the ordered list of Entitas systems for a game board, and Entitas runs a Feature's
 * systems in the order they are added. Shared match, collision and animation systems come first.
 * Then the level's fill grid, dynamic options and obstacle settings are scanned, and
 * AddSystemWithConfig adds the systems each element type present needs. Destroy, fall, fill,
 * position, input and highlight systems come last. The _currentSystem list records which element
 * types are handled, so most types get their systems added once. The list is then passed to the
 * sound service for preloading.
 */
using System.Collections.Generic;
using System.Linq;
using Match2.System;
using Entitas;
using Match2.Services;
using Match2.Data;
using Match2.System.Wall;
using Match2.System.Generator;
using Match2.System.Fireworks;

namespace Match2.System
{
    using Data;
    public class GameBoardSystemsContext : Feature
    {
        /// <summary>
        /// Records each element type whose systems are already added and is checked before each
        /// add. Group handlers may record several related types at once, and a type can appear more
        /// than once, since callers also add it after AddSystemWithConfig returns.
        /// </summary>
        private List<ElementTypes> _currentSystem = new List<ElementTypes>();

        public GameBoardSystemsContext(Contexts contexts, ServicesContext services)
        {
            // These shared systems are added first, so they run before any element-specific system
            // in each pass.
            Add(new GameEventSystems(contexts));
            Add(new GameBoardInitializeSystem(contexts, services));
            Add(new LevelAbilityCollisionSystem(contexts, services));
            Add(new OldGradationSystem(contexts, services));
            Add(new CubeMatchSystem(contexts, services));
            Add(new LineBombMatchSystem(contexts, services));
            Add(new RadialBombMatchSystem(contexts, services));
            Add(new ColorCompassMatchSystem(contexts, services));
            Add(new CubeCollisionAnimationSystem(contexts, services));
            Add(new CubeOnlyDestroyAnimation(contexts, services));
            Add(new LineBombCollisionAnimationSystem(contexts, services));
            Add(new RadialBombCollisionAnimationSystem(contexts, services));
            Add(new ColorCollisionAnimationDestroySystem(contexts, services));
            Add(new SuperCubeMatchSystem(contexts, services));
            Add(new SuperCubeCollisionAnimationSystem(contexts, services));
            Add(new SuperCubeOnlyDestroyAnimation(contexts, services));

            // The fill grid is indexed [row, column], and each cell may carry a chain of nested
            // ChildElement entries.
            var fillConfig = services.LevelConfig.GetFillElements();

            // The loop covers Config.Rows by Config.Columns but skips cells outside the grid. For
            // example, with nine rows in Config and a grid of eight rows, row 8 is skipped.
            for (int i = 0; i < Config.Rows; ++i)
            {
                for (int j = 0; j < Config.Columns; ++j)
                {
                    if (i < fillConfig.GetLength(0) && j < fillConfig.GetLength(1))
                    {
                        var element = fillConfig[i, j];
                        // The cell's own type is handled first.
                        if (!_currentSystem.Contains(element.Type))
                        {
                            AddSystemWithConfig(element.Type, contexts, services);
                            _currentSystem.Add(element.Type);
                        }

                        // Then its direct child's type, if the cell has a child.
                        if (element.ChildElement != null && !_currentSystem.Contains(element.ChildElement.Type))
                        {
                            AddSystemWithConfig(element.ChildElement.Type, contexts, services);
                            _currentSystem.Add(element.ChildElement.Type);
                        }
                        if (element.ChildElement != null)
                        {
                            // The first cell whose type or child type is Bubble marks Bubble as
                            // handled. The call passes the child's type, not Bubble, and later
                            // Bubble cells skip this branch.
                            if (element.Type == ElementTypes.Bubble || element.ChildElement.Type == ElementTypes.Bubble)
                            {
                                if (!_currentSystem.Contains(ElementTypes.Bubble))
                                {
                                    _currentSystem.Add(ElementTypes.Bubble);
                                    AddSystemWithConfig(element.ChildElement.Type, contexts, services);
                                }
                            }
                        }
                        // A wall may wrap a child and a grandchild. The grandchild is taken only
                        // when it exists and is not None.
                        if (element.Type == ElementTypes.Wall)
                        {
                            if (element.ChildElement != null && !_currentSystem.Contains(element.ChildElement.Type))
                            {
                                _currentSystem.Add(element.ChildElement.Type);
                                AddSystemWithConfig(element.ChildElement.Type, contexts, services);
                            }
                            if (element.ChildElement != null && element.ChildElement.ChildElement != null && element.ChildElement.ChildElement.Type != ElementTypes.None
                                && !_currentSystem.Contains(element.ChildElement.ChildElement.Type))
                            {
                                _currentSystem.Add(element.ChildElement.ChildElement.Type);
                                AddSystemWithConfig(element.ChildElement.ChildElement.Type, contexts, services);
                            }
                        }

                        // For these types, ChildElement and its ChildElement are read without null
                        // checks, so the config must supply both levels or this throws. The third
                        // level is optional and is skipped when null or None.
                        if (element.Type == ElementTypes.Detonator || element.Type == ElementTypes.DetonatorChild)
                        {
                            if (!_currentSystem.Contains(element.ChildElement.ChildElement.Type))
                            {
                                _currentSystem.Add(element.ChildElement.ChildElement.Type);
                                AddSystemWithConfig(element.ChildElement.ChildElement.Type, contexts, services);
                            }
                            if (element.ChildElement.ChildElement.ChildElement != null  && element.ChildElement.ChildElement.ChildElement.Type != ElementTypes.None 
                                && !_currentSystem.Contains(element.ChildElement.ChildElement.ChildElement.Type))
                            {
                                _currentSystem.Add(element.ChildElement.ChildElement.ChildElement.Type);
                                AddSystemWithConfig(element.ChildElement.ChildElement.ChildElement.Type, contexts, services);
                            }
                        }
                    }
                }
            }

            // Only the first entry of each dynamic option's element list is used, so a non-null
            // list must hold at least one element.
            List<DynamicOptions> dynamicOptions = services.LevelConfig.LevelOptions().DynamicOption;
            List<SettingsElements> obstacleSettings = services.LevelConfig.LevelOptions().ObstacleSettings;

            foreach (DynamicOptions dynamic in dynamicOptions)
            {
                if (dynamic != null && dynamic.elements != null && !_currentSystem.Contains(dynamic.elements[0]))
                {
                    AddSystemWithConfig(dynamic.elements[0], contexts, services);
                    _currentSystem.Add(dynamic.elements[0]);
                }
            }

            // Obstacle types named in the level settings get systems even when no fill cell uses
            // them.
            foreach (SettingsElements obstacle in obstacleSettings)
            {
                if (obstacle != null && !_currentSystem.Contains(obstacle.type))
                {
                    AddSystemWithConfig(obstacle.type, contexts, services);
                    _currentSystem.Add(obstacle.type);
                }
            }

            // Destroy, fall and fill systems follow all element systems, so the element reactions
            // registered above run before items are removed and refilled.
            Add(new RadialBombDestroySystem(contexts, services));
            Add(new LineBombDestroySystem(contexts, services));
            Add(new ColorDestroySystem(contexts, services));
            Add(new CubeDestroySystem(contexts, services));
            Add(new SuperCubeDestroySystem(contexts, services));
            // FallSystem is added both before and after FillSystem, so two fall instances run
            // around each fill within one pass.
            Add(new FallSystem(contexts, services));
            Add(new FillSystem(contexts, services));
            Add(new FallSystem(contexts, services));
            Add(new PowerUpControllSystem(contexts, services));
            Add(new UpdateItemPositionSystem(contexts, services));
            Add(new UpdateAnimationPowerUpSystem(contexts, services));
            Add(new BaseTouchSystem(contexts, services));
            Add(new CubePossiblePowerUpsHighlightSystem(contexts, services));
            Add(new SuperCubePossiblePowerUpsHighlightSystem(contexts, services));
            // Added last, so it runs after every other system in the pass.
            Add(new OnSystemsUpdated(contexts, services));

            // Receives every recorded type, including the extra types recorded by the group
            // handlers, such as the drop pair, the clay trio, Bubble and Ball.
            services.SoundService.Preload(_currentSystem);
        }

        /// <summary>
        /// Adds the systems for one element type. Apart from the drop, clay and generator-bubble
        /// groups, it does not check _currentSystem itself, so callers test Contains before
        /// calling. The group checks run before the switch, so a type can get both group systems
        /// and switch systems.
        /// </summary>
        public void AddSystemWithConfig(ElementTypes type, Contexts contexts, ServicesContext services)
        {
            // BigDropElement and DropElement share one set of systems. Recording both types means
            // the second type reaching here adds nothing.
            if (type == ElementTypes.BigDropElement || type == ElementTypes.DropElement)
            {
                if (!_currentSystem.Contains(ElementTypes.BigDropElement) && !_currentSystem.Contains(ElementTypes.DropElement))
                {
                    Add(new DropElementsTouchSystem(contexts, services));
                    Add(new DropElementsAnimationDestroySystem(contexts, services));
                    Add(new DropElementsAnimationSystem(contexts, services));
                    Add(new DropElementIdleAnimationSystem(contexts, services));
                    _currentSystem.Add(ElementTypes.BigDropElement);
                    _currentSystem.Add(ElementTypes.DropElement);
                }
            }

            // This group has no guard of its own. Recording all three clay types makes the
            // callers' Contains checks skip these systems when a different clay type shows up
            // later.
            if (type == ElementTypes.Clay || type == ElementTypes.ClayEmpty || type == ElementTypes.ClayAim)
            {
                Add(new ClayTouchSystem(contexts, services));
                Add(new ClayDestroySystem(contexts, services));
                Add(new ClayFinalizationSystem(contexts, services));
                Add(new ClayMatchSystem(contexts, services));
                Add(new ClayTileInteractiveSystem(contexts, services));
                Add(new ClayTileItemPositionSystem(contexts, services));
                Add(new ClayIdleAnimationSystem(contexts, services));
                Add(new ClayAddNewItemSystem(contexts, services));
                if (!_currentSystem.Contains(ElementTypes.Clay)) { _currentSystem.Add(ElementTypes.Clay); }
                if (!_currentSystem.Contains(ElementTypes.ClayEmpty)) { _currentSystem.Add(ElementTypes.ClayEmpty); }
                if (!_currentSystem.Contains(ElementTypes.ClayAim)) { _currentSystem.Add(ElementTypes.ClayAim); }
            }

            // A bubble generator needs the bubble systems unless Bubble is already recorded. The
            // switch below then adds the generator's own two systems as well.
            if (type == ElementTypes.GeneratorBubble && !_currentSystem.Contains(ElementTypes.Bubble))
            {
                Add(new InputBubbleSystem(contexts, services));
                Add(new BubbleTouchSystem(contexts, services));
                Add(new BubbleFinalizationAnimationSystem(contexts, services));
                Add(new BubbleDestroySystem(contexts, services));
                _currentSystem.Add(ElementTypes.Bubble);
            }

            // Types with no case here get no element-specific systems from the switch.
            switch (type)
            {
                case ElementTypes.Chocolate:
                    Add(new ChocolateCountSystem(contexts, services));
                    Add(new ChocolateMatchSystem(contexts, services));
                    Add(new ChocolateCollisionSystem(contexts, services));
                    // Chocolate, SuitCase, BoxOfSweets and Cage also register with
                    // RandomService.AddActiveMechanics. The other cases do not.
                    services.RandomService.AddActiveMechanics(type);
                    break;
                case ElementTypes.SuitCase:
                    Add(new SuitCaseFinalizationSystem(contexts, services));
                    Add(new SuitCaseMatchSystem(contexts, services));
                    services.RandomService.AddActiveMechanics(type);
                    break;
                case ElementTypes.BoxOfSweets:
                    Add(new BoxOfSweetsTouchSystem(contexts, services));
                    Add(new BoxOfSweetsFinalizationSystem(contexts, services));
                    Add(new BoxOfSweetsMatchSystem(contexts, services));
                    services.RandomService.AddActiveMechanics(type);
                    break;
                case ElementTypes.Cage:
                    Add(new CageFinalizationSystem(contexts, services));
                    Add(new CageMatchSystem(contexts, services));
                    Add(new CageTouchSystem(contexts, services));
                    Add(new CageIdleSystem(contexts, services));
                    services.RandomService.AddActiveMechanics(type);
                    break;
                case ElementTypes.ColoredBall2:
                    Add(new ColoredBall2MatchSystem(contexts, services));
                    Add(new ColoredBall2FinalizationSystem(contexts, services));
                    Add(new ColoredBall2DestroySysyem(contexts, services));
                    // ColoredBall2 also needs the Ball systems. The recursive call adds them once,
                    // and Ball is then recorded so later cells skip them.
                    if (!_currentSystem.Contains(ElementTypes.Ball))
                    {
                        AddSystemWithConfig(ElementTypes.Ball, contexts, services);
                        _currentSystem.Add(ElementTypes.Ball);
                    }
                    break;
                case ElementTypes.BigGoal:
                    Add(new BigGoalTouchSystem(contexts, services));
                    Add(new BigGoalFinalizationSystem(contexts, services));
                    Add(new BigGoalMatchSystem(contexts, services));
                    break;
                // This case adds the same four systems as the generator-bubble branch above. A
                // Bubble cell reaches here only while Bubble is unrecorded, because the callers
                // check Contains first.
                case ElementTypes.Bubble:
                    Add(new InputBubbleSystem(contexts, services));
                    Add(new BubbleTouchSystem(contexts, services));
                    Add(new BubbleFinalizationAnimationSystem(contexts, services));
                    Add(new BubbleDestroySystem(contexts, services));
                    break;
                case ElementTypes.ColoredBall:
                    Add(new ColoredBallMatchSystem(contexts, services));
                    Add(new ColoredBallCollisionSystem(contexts, services));
                    break;
                case ElementTypes.Ball:
                    Add(new BallMatchSystem(contexts, services));
                    Add(new BallFinalizationSystem(contexts, services));
                    break;
                case ElementTypes.StaticBlocker:
                    Add(new StaticBlockerFinalizationSystem(contexts, services));
                    Add(new StaticBlockerMatchSystem(contexts, services));
                    Add(new StaticBlockerIdleAnimationSystem(contexts, services));
                    break;
                case ElementTypes.Ufo:
                    Add(new UfoFinalizationSystem(contexts, services));
                    Add(new UfoMatchSystem(contexts, services));
                    Add(new UfoCollisionSystem(contexts, services));
                    break;
                case ElementTypes.Clock:
                    Add(new ClockFinalizationSystem(contexts, services));
                    Add(new ClockMatchSystem(contexts, services));
                    break;
                case ElementTypes.Generator:
                    Add(new GeneratorCollizionSystem(contexts, services));
                    Add(new GeneratorMatchSystem(contexts, services));
                    break;
                case ElementTypes.SameBoxOfSweets:
                    Add(new SameBoxOfSweetsTouchSystem(contexts, services));
                    Add(new SameBoxOfSweetsFinalizationSystem(contexts, services));
                    Add(new SameBoxOfSweetsMatchSystem(contexts, services));
                    break;
                case ElementTypes.ColoredCrate:
                    Add(new ColoredCrateFinalizationSystem(contexts, services));
                    Add(new ColoredCrateMatchSystem(contexts, services));
                    Add(new ColoredCrateTouchSystem(contexts, services));
                    break;
                case ElementTypes.Fireworks:
                    Add(new FireworksMatchSystem(contexts, services));
                    Add(new FireworksFinallizationSystem(contexts, services));
                    break;
                case ElementTypes.GeneratorBubble:
                    Add(new GeneratorBubbleCollizionSystem(contexts, services));
                    Add(new GeneratorBubbleMatchSystem(contexts, services));
                    break;
                case ElementTypes.Wall:
                    Add(new WallMatchSystem(contexts, services));
                    break;
                case ElementTypes.AdditionalMoves:
                    Add(new AdditionalMovesMatchSystem(contexts, services));
                    Add(new AdditionalMovesFinalizationSystem(contexts, services));
                    break;
            }
        }
    }
}
