/*
 * Shows a level's star-score progress: it sorts the star thresholds, places each star along a
 * Bezier curve by its share of the highest threshold, and lights each star once the score reaches
 * that threshold. Setup waits for the game flow's Initialized state, and score updates come from
 * Match2Events.OnUpdateCountStars.
 */
using System.Collections.Generic;
using System.Linq;
using Base.UI;
using Injection;
using Managers;
using Match2;
using Traveling.HillClimb;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.UI.HUD;

namespace Traveling.StarsProgress
{
	/// <summary>
	/// One star's score threshold, and whether it has already been activated.
	/// </summary>
	public class StarVO
	{
		public int score;
		public bool isComplete;

		public StarVO(int score, bool isComplete)
		{
			this.score = score;
			this.isComplete = isComplete;
		}
	}
	
	public class StarProgressMediator : BaseHudMediator<StarsProgressView>
	{
		[Inject] private ISoundManager _soundManager;
		[Inject] private IGameStateFlowManager _gameStateFlowManager;
		[Inject] private IHillClimbManager _hillClimbManager;
		
		/// <summary>
		/// Starts with five zeros, and each UpdateScore call appends the change from the previous
		/// score.
		/// </summary>
		private List<int> _scoreHistory = new List<int> { 0, 0, 0, 0, 0 };
		private List<int> _baseScores;
		private float _oneScoreSize;
		private List<StarVO> _starsVos;
		private int _prevScore;

		public override void Mediate(object value)
		{
			base.Mediate(value);
			// The panel stays hidden until UpdateView decides whether it should show.
			Target.SetPanelActive(false);
			global::Match2.Match2Events.OnUpdateCountStars += UpdateScore;
			_gameStateFlowManager.OnStateChangedEvent += OnGameFlowStateChangedCallback;
		}
		
		
		private void OnGameFlowStateChangedCallback(GameFlowStates state)
		{
			if(state == GameFlowStates.Initialized)
			{
				UpdateView();
			}
		}

		private void UpdateView()
		{
			_baseScores = global::Match2.Match2Events.LevelConfigService.GetStarsScores();
			
			// After an ascending sort the last entry is the highest threshold, which
			// SetDefaultPositionsForStars uses as the full bar.
			_baseScores = _baseScores.OrderBy(x => x).ToList();

			_starsVos = new List<StarVO>();
			
			for (var i = 0; i < _baseScores.Count; i++)
			{
				_starsVos.Add(new StarVO(_baseScores[i], false));
			}

			if (_baseScores == null || _baseScores.Count <= 0)
			{
				Target.SetPanelActive(false);
				return;
			}

			_oneScoreSize = 0;

			SetDefaultPositionsForStars();
			CheckStarsPanelActivity();
			// Sets the fill for a score of 1, and then every star view is switched off.
			UpdateScore(1);

			DeactivateAllStars();
		}
		
		private void DeactivateAllStars()
		{
			for (var i = 0; i < _starsVos.Count; i++)
			{
				Target.DeactivateStar(i);
			}
		}

		private void UpdateScore(int score)
		{
			_scoreHistory.Add(score - _prevScore);
			
			if (score > 0)
			{
				// For example, with thresholds 100, 200 and 300 the unit is 1/300, so a score of
				// 200 fills about 0.667 and activates stars 0 and 1.
				Target.SetProgressFill(score * _oneScoreSize);
				
				for (var i = 0; i < _starsVos.Count; i++)
				{
					var star = _starsVos[i];
					// isComplete keeps a star from firing again; if several thresholds are crossed
					// in one update, the sound plays once for each star.
					if (star.score <= score && !star.isComplete)
					{
						_soundManager.Play(AudioNames.StarCollectedSound);
						Target.ActivateStar(i);
						star.isComplete = true;
					}
				}
			}
			
			_prevScore = score;
		}

		private void SetDefaultPositionsForStars()
		{
			// Each star is placed on the curve at t = threshold / highest threshold; with 100, 200
			// and 300 that gives t of 1/3, 2/3 and 1.
			_oneScoreSize = 1.0f / (_baseScores[_baseScores.Count - 1]);
			
			for (var i = 0; i < _starsVos.Count; i++)
			{
				Target.SetStarAnchoredPos(i, Target.Bezier.EvaluateAnchoredPosition3D(_baseScores[i] * _oneScoreSize));
				_starsVos[i].score = _baseScores[i];
			}
		}
		
		private void CheckStarsPanelActivity()
		{
			// The panel is hidden in hill-climb games.
			Target.SetPanelActive(!_hillClimbManager.IsHillClimbGame);
		}

		public override void UnMediate()
		{
			base.UnMediate();
			global::Match2.Match2Events.OnUpdateCountStars -= UpdateScore;
			_gameStateFlowManager.OnStateChangedEvent -= OnGameFlowStateChangedCallback;
		}
	}
}
