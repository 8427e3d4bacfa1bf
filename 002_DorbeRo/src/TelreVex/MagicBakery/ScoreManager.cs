/*
 * Keeps one running score for the current level and turns cells into points using per-element
 * settings from GameManager. Callers pass single cells, cell lists or power-up destroy orders, and
 * each SetScore or SetSumScore overload looks up settings by element type and adds the result to
 * ScoresInCurrentLevel. Every write to that property raises the static OnUpdateScore event with
 * the new total. Obstacle cells queued with AddObstacleToSum wait until the next cube or cell-list
 * scoring call adds their points and empties the queue. An enable notification sets the score back
 * to zero and drops the cached scene lookups.
 */
using System.Collections.Generic;
using TelreVex.Match;
using UnityEngine;

namespace TelreVex.MagicBakery
{
    public class ScoreManager : IObservable
    {
        /// <summary>
        /// Created on the first read of Instance; the private constructor makes Instance the only
        /// way to obtain it.
        /// </summary>
        private static ScoreManager _instance;
        /// <summary>
        /// Pending obstacle cells. Only SetScore(int, CellController) and
        /// SetSumScore(List&lt;CellController&gt;) add their points and then clear them.
        /// </summary>
        private List<CellController> obstacleToSum = new List<CellController>();

        private ScoreManager()
        {
        }

        public static ScoreManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ScoreManager();
                }

                return _instance;
            }
        }

        public delegate void UpdateScore(int score);

        /// <summary>
        /// Raised with the new total on every set of ScoresInCurrentLevel, including the reset to 0
        /// and additions of zero.
        /// </summary>
        public static event UpdateScore OnUpdateScore;

        private int _scoresInCurrentLevel;

        public int ScoresInCurrentLevel
        {
            get { return _scoresInCurrentLevel; }
            set
            {
                _scoresInCurrentLevel = value;
                if (OnUpdateScore != null) OnUpdateScore(_scoresInCurrentLevel);
            }
        }

        private StarSystem _starSystem;
        private MatchPoolObject _pool;
        private Transform _baseParent;

        public StarSystem starSystem
        {
            get
            {
                // Searched for in the scene while the cache is null. Reset clears the cache, so
                // the next read searches the current scene again.
                _starSystem = _starSystem ?? Object.FindObjectOfType<StarSystem>();
                return _starSystem;
            }
        }

        public MatchPoolObject pool
        {
            get
            {
                _pool = _pool ?? Object.FindObjectOfType<MatchPoolObject>();
                return _pool;
            }
        }

        public Transform baseParent
        {
            get
            {
                // Needs an object tagged ScoreSystem; without one, the .transform access fails.
                _baseParent = _baseParent ?? GameObject.FindGameObjectWithTag("ScoreSystem").transform;
                return _baseParent;
            }
        }

        public void OnNotify(EventGame e)
        {
            switch (e)
            {
                case EventGame.enable:
                    Reset();
                    break;
            }
        }

        private void Reset()
        {
            // Goes through the property so listeners receive the 0.
            ScoresInCurrentLevel = 0;
            _baseParent = null;
            _pool = null;
            _starSystem = null;
        }

        public void AddObstacleToSum(CellController cellController)
        {
            obstacleToSum.Add(cellController);
        }

        public void AddScore(int score)
        {
            Instance.ScoresInCurrentLevel += score;
        }

        public void SetScore(CellController cell)
        {
            // The top element decides the score only when it is clickable; otherwise the base
            // element is used.
            var settings = cell.topElement != null && cell.topElement.isTopClikableElement
                ? GameManager.Instance.GetCellSettings(cell.topElement.typeElement)
                : GameManager.Instance.GetCellSettings(cell.baseElement.typeElement);

            if (settings != null) Instance.ScoresInCurrentLevel += settings.score;
        }

        public void SetScore(CellController cell, int score)
        {
            // Non-positive scores are ignored. The cell's settings only gate the add: the passed
            // score is added, not settings.score.
            if (score <= 0) return;
            var settings = cell.topElement != null && cell.topElement.isTopClikableElement
                ? GameManager.Instance.GetCellSettings(cell.topElement.typeElement)
                : GameManager.Instance.GetCellSettings(cell.baseElement.typeElement);

            if (settings != null)
                Instance.ScoresInCurrentLevel += score;
        }
        
        public void SetScore(int countCubes, CellController cubeElement)
        {
            var settings = cubeElement.topElement != null && cubeElement.topElement.isTopClikableElement
                ? GameManager.Instance.GetCellSettings(cubeElement.topElement.typeElement)
                : GameManager.Instance.GetCellSettings(cubeElement.baseElement.typeElement);

            var sumScore = GetScore(obstacleToSum);
            obstacleToSum.Clear();
            // Example: with 3 cubes at a setting score of 10 and queued obstacles worth 25, the
            // result is 3*10+25 = 55. The queue is cleared before the settings check, so its
            // points are dropped when settings is null.
            int dequereasultScore = countCubes * (settings != null ? settings.score : 0) + sumScore; 

            if (settings != null)
                Instance.ScoresInCurrentLevel += dequereasultScore;
            
        }

        public void SetScore(int score)
        {
            // Overwrites the total instead of adding to it.
            ScoresInCurrentLevel = score;
        }

        public void SetSumScore(List<OrderToDestroyPowerUp> cellsToSum)
        {
            if (cellsToSum == null || cellsToSum.Count == 0) return;

            int sum = 0;
            for (int i = 0; i < cellsToSum.Count; i++)
            {
                // Unlike the other overloads, any non-null top element is used, whether or not it
                // is clickable.
                var settings = cellsToSum[i].cell.topElement != null
                    ? GameManager.Instance.GetCellSettings(cellsToSum[i].cell.topElement.typeElement)
                    : GameManager.Instance.GetCellSettings(cellsToSum[i].cell.baseElement.typeElement);

                if (settings != null)
                {
                    // A booster counts only at index 0; boosters later in the list add nothing.
                    if (i > 0 && settings.type.Contains("booster")) continue;
                    sum += settings.score;
                }
            }

            // Routed through SetScore(cell, int), so a sum of 0 adds nothing, and the first cell
            // must have settings.
            SetScore(cellsToSum[0].cell, sum);
        }

        public void SetSumScore(List<OrderToDestroyPowerUp> cellsToSum, List<CellController> mergePowerUps)
        {
            int sum = 0;
            if (cellsToSum != null)
            {
                for (int i = 0; i < cellsToSum.Count; i++)
                {
                    var settings = cellsToSum[i].cell.topElement != null
                        ? GameManager.Instance.GetCellSettings(cellsToSum[i].cell.topElement.typeElement)
                        : GameManager.Instance.GetCellSettings(cellsToSum[i].cell.baseElement.typeElement);

                    // Here every booster is skipped, including the first one.
                    if (settings != null && !settings.type.Contains("booster")) sum += settings.score;
                }
            }

            if (mergePowerUps != null) sum += GetScore(mergePowerUps);

            if (sum > 0)
            {
                // The fallback is reached only when the points came from cellsToSum, so that list
                // is non-null and non-empty there.
                if (mergePowerUps != null && mergePowerUps.Count > 0) SetScore(mergePowerUps[0], sum);
                else SetScore(cellsToSum[0].cell, sum);
            }
        }

        public void SetSumScore(List<CellController> cellsToSum)
        {
            if (cellsToSum == null || cellsToSum.Count == 0) return;

            int sumScore = GetScore(cellsToSum);
            // Queued obstacle points join this sum, and the queue is emptied so they are not
            // counted twice.
            int sumScoreObs = GetScore(obstacleToSum);
            obstacleToSum.Clear();

            SetScore(cellsToSum[0], sumScore + sumScoreObs);
        }

        public void SetSumScore(CellController mainCell ,List<CellController> cellsToSum)
        {
            if (cellsToSum == null || cellsToSum.Count == 0) return;

            int sumScore = GetScore(cellsToSum);
            // mainCell only anchors the settings check; its own points are not included.
            SetScore(mainCell, sumScore);
        }

        /// <summary>
        /// Expects a non-null list. It only reads the cells and uses the same clickable-top rule as
        /// the single-cell SetScore.
        /// </summary>
        public int GetScore(List<CellController> cellsToSum)
        {
            int scores = 0;
            for (int i = 0; i < cellsToSum.Count; i++)
            {
                AllElements.Item settings;
                if (cellsToSum[i].topElement != null && cellsToSum[i].topElement.isTopClikableElement)
                {
                    settings = GameManager.Instance.GetCellSettings(cellsToSum[i].topElement.typeElement);
                    if (settings != null) scores += settings.score;
                }
                else
                {
                    settings = GameManager.Instance.GetCellSettings(cellsToSum[i].baseElement.typeElement);
                    if (settings != null) scores += settings.score;
                }
            }
            return scores;
        }
    }
}
