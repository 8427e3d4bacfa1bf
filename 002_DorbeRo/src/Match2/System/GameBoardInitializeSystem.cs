/*
 * Builds the level board at startup. It creates the GameBoard entity, places configured elements
 * and their children, fills every remaining cell with a color item, adds empty items from row 12
 * on, draws the border and sets up teleports. It then schedules the loaded event for the end of
 * the frame, flags neighboring power-up groups for merging, centers the main camera on the
 * occupied cells and prefills the view and particle pools. The quit handler unsubscribes itself
 * and clears the pools.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Match2.Data;
using Match2.Services;
using Match2.Tasks;
using Match2.Views;
using MVC;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Match2.System
{
    public sealed class GameBoardInitializeSystem : IInitializeSystem
    {
        private readonly Contexts _contexts;
        private readonly ServicesContext _services;
        private IGroup<GameEntity> _group;
        private List<GameEntity> _buffer;

        public GameBoardInitializeSystem(Contexts contexts, ServicesContext services)
        {
            _contexts = contexts;
            _services = services;
        }

        public void Initialize()
        {
            CreateGameBoard();
            
            Log.Info(Channel.MechanicsSystem, "GameBoardInitializeSystem");
            
            _services.ApplicationBehaviour.QUIT += OnQuit;
        }

        /// <summary>
        /// Prewarms the pools with count cell views and CubeDestroy effects, four of each power-up
        /// view and several effects, plus one AdditionalMovesFly effect per additional-moves
        /// element the level config declares. Keys are lowercased type names such as "cell".
        /// </summary>
        private void ConfigurePool(int count = 81)
        {
            Dictionary<string, int> toPreCalls = new Dictionary<string, int>();
            toPreCalls.Add(ElementTypes.Cell.ToString().ToLower(), count);
            toPreCalls.Add(PowerUp.RadialBomb.ToString().ToLower(), 4);
            toPreCalls.Add(PowerUp.LinePowerUp.ToString().ToLower(), 4);
            toPreCalls.Add(PowerUp.ColorCompass.ToString().ToLower(), 4);
            _services.ItemViews.Pool.Fill(toPreCalls);
            
            _services.ParticleViews.Pool.Create(TypeParticle.CubeDestroy, count);
            _services.ParticleViews.Pool.Create(TypeParticle.PowerUpBornEffect, 4);
            _services.ParticleViews.Pool.Create(TypeParticle.RocketMakerAbilityDestroyFX, 4);
            _services.ParticleViews.Pool.Create(TypeParticle.AbilityTapEffect, 1);
            _services.ParticleViews.Pool.Create(TypeParticle.LevelAbilityChargeFX, 1);
            if (_services.LevelConfig.IsTypeContains(ElementTypes.AdditionalMoves))
            {
                _services.ParticleViews.Pool.Create(TypeParticle.AdditionalMovesFlyFX,
                    _services.LevelConfig.ElementsCount(ElementTypes.AdditionalMoves));
            }
        }

        public void CreateGameBoard()
        {
            Element[,] fillElements = _services.LevelConfig.GetFillElements();

            GameEntity gameBoardEntity = _contexts.game.CreateEntity();
            // The right-bottom corner is as many rows down as the board has, as it is as many
            // columns across: a line power-up flies to it over all the board's rows.
            gameBoardEntity.AddGameBoard(Config.Columns, Config.Rows, Config.WidthCell, Config.HeightCell,
                Config.LeftUpPosField, new Vector2(Config.LeftUpPosField.x + Config.Columns * Config.WidthCell,
                    Config.LeftUpPosField.y - Config.Rows * Config.HeightCell));

            List<Vector2> blockPos = new List<Vector2>();
            // Rows index the first dimension of fillElements and columns the second, while
            // CreateElement takes column, then row.
            for (int i = 0; i < gameBoardEntity.gameBoard.Rows; i++)
            {
                for (int j = 0; j < gameBoardEntity.gameBoard.Columns; j++)
                {
                    // Cells inside the config's bounds are recorded in blockPos even when the
                    // element is null, so they get no color item later. For example, a 7x7 config
                    // on a 9x9 board leaves only the last two rows and last two columns to be
                    // filled.
                    if (i < fillElements.GetLength(0) && j < fillElements.GetLength(1))
                    {
                        Element el = fillElements[i, j];
                        if (el != null)
                        {
                            _services.ItemEntity.CreateElement(el, j, i);
                            // A child is created when the parent is a Bubble, or when the child is
                            // a Bubble under a parent that is neither Wall nor Detonator; a Wall
                            // holding a Bubble child gets no child entity.
                            if (el.ChildElement != null &&
                                (el.Type == ElementTypes.Bubble ||
                                 (el.ChildElement.Type == ElementTypes.Bubble &&
                                  el.Type != ElementTypes.Wall &&
                                  el.Type != ElementTypes.Detonator)))
                            {
                                _services.ItemEntity.CreateElement(el.ChildElement, j, i);
                            }
                            else if (el.ChildElement == null)
                            {
                                // A Bubble with no child gets an empty item at its cell instead.
                                if (el.Type == ElementTypes.Bubble)
                                {
                                    _services.ItemEntity.CreateEmtyItemForBubble(j, i);
                                }
                            }
                        }

                        blockPos.Add(new Vector2(i, j));
                    }
                }
            }

            #region FillEmptyPosition

            for (int indexRow = 0; indexRow < gameBoardEntity.gameBoard.Rows; indexRow++)
            {
                for (int indexCol = 0; indexCol < gameBoardEntity.gameBoard.Columns; indexCol++)
                {
                    if (!blockPos.Contains(new Vector2(indexRow, indexCol)))
                    {
                        _services.ItemEntity.CreateColorItem(indexCol, indexRow);
                        blockPos.Add(new Vector2(indexRow, indexCol));
                    }
                }
            }

            // Empty items go to each column of rows 12 through Config.Rows inclusive that blockPos
            // doesn't yet hold; positions filled above are skipped by the same check.
            for (int row = 12; row <= Config.Rows; row++)
            {
                for (int col = 0; col < gameBoardEntity.gameBoard.Columns; col++)
                {
                    if (!blockPos.Contains(new Vector2(row, col)))
                    {
                        _services.ItemEntity.CreateEmtyItem(col, row);
                    }
                }
            }

            #endregion

            // create background for busy positions
            _services.FieldFieldBorder.CreateBorderField(_services.ItemEntity._busy);

            // creating teleport`s
            _services.TeleportService.InitSettingsTeleports();

            // The loaded event is fired by a main-thread task after WaitForEndOfFrame, so
            // listeners hear it at the end of the frame, after everything built here.
            _services.Task.TaskScheduler.Execute(LoadedMatch2(), TaskThreadExecute.Main);

            _group = _contexts.game.GetGroup(GameMatcher.PowerUp);
            _buffer = new List<GameEntity>();
            _group.GetEntities(_buffer);
            // Only power-ups that are neither destroyed nor animating a collision are grouped;
            // each group of two or more adjacent ones gets the "ToMerge" animation on the
            // "PowerUp" layer.
            List<GameEntity> entities = _buffer.FindAll(e => !e.isDestroy && !e.hasCollisionAnimation);
            List<GameEntity[]> buffer =_services.Match.FindAllNeighbors(entities);
            foreach (var group in buffer)
            {
                if (group.Length > 1)
                {
                    foreach (var e in group)
                    {
                        var view = _services.ItemViews.Pool.Get(e);
                        view.Animation = "ToMerge";
                        view.Layer = "PowerUp";
                    }
                }
            }
            
            #region Shuffle

            _group = _contexts.game.GetGroup(GameMatcher.GameBoardElement);
            _buffer = new List<GameEntity>();
            _group.GetEntities(_buffer);
            
            List<GameEntity> boardObjects = _buffer.FindAll((e => e.gameBoardElement.TypeCell == TypeCell.busy || e.gameBoardElement.TypeCell == TypeCell.notMovable));
            
            
            // Bounds start at opposite infinities, so the first busy cell sets both min and max.
            var minPos = Vector2.positiveInfinity;
            var maxPos = Vector2.negativeInfinity;

            foreach(var busyCell in _services.ItemEntity._busy)
            {
                if (busyCell.Busy.x < minPos.x)
                    minPos.x = busyCell.Busy.x;
                if (busyCell.Busy.y < minPos.y)
                    minPos.y = busyCell.Busy.y;
                if (busyCell.Busy.x > maxPos.x)
                    maxPos.x = busyCell.Busy.x;
                if (busyCell.Busy.y > maxPos.y)
                    maxPos.y = busyCell.Busy.y;
            }

            // Grid bounds become world positions: x grows right from LeftUpPosField, and y is
            // negated to go down. For example, busy x from 0 to 8 with WidthItem 1 and
            // LeftUpPosField.x -4 gives -4 and 4, so the camera x is 0 plus DeltaPosField.x.
            minPos = new Vector3(minPos.x * _contexts.game.gameBoard.WidthItem + _contexts.game.gameBoard.LeftUpPosField.x, -minPos.y * _contexts.game.gameBoard.HeightItem + _contexts.game.gameBoard.LeftUpPosField.y);
            maxPos = new Vector3(maxPos.x * _contexts.game.gameBoard.WidthItem + _contexts.game.gameBoard.LeftUpPosField.x, -maxPos.y * _contexts.game.gameBoard.HeightItem + _contexts.game.gameBoard.LeftUpPosField.y);
            
            Camera.main.transform.position = new Vector3((minPos.x + maxPos.x) / 2 + Config.DeltaPosField.x, (minPos.y + maxPos.y) / 2 + Config.DeltaPosField.y, -10);
            
            #endregion

            // Pool sizes follow the config grid; for example, a 9x9 config prefills 81 cell views
            // and 81 cube effects.
            ConfigurePool(fillElements.GetLength(1)*fillElements.GetLength(0));
        }
        
        private global::System.Collections.IEnumerator LoadedMatch2()
        {
            yield return new WaitForEndOfFrame();
            Match2Events.LoadedMatch2();
        }
        
        private void OnQuit()
        {
            // Unsubscribing first keeps the handler to a single run per subscription.
            _services.ApplicationBehaviour.QUIT -= OnQuit;
            _services.ItemViews.Pool.ClearUnusedViews();

            _services.ParticleViews.Pool.Clear();
        }
    }
}
