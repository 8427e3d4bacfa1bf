/*
 * Fills a panel with the level number, the lives count and the level goals, in either normal or
 * hill-climb presentation. Fill runs its steps in order: SetLivesType first sets _livesType and
 * swaps the icon, font size and colour, then the caption, the lives text and the goal slots are
 * filled. FillLivesNum and GetLivesCount both read _livesType, so they rely on that first step.
 * Goal slots take MatchManager goals in normal play and HillClimbManager's current goals in
 * hill-climb play.
 */
using System;
using DG.Tweening;
using ExtensionMethods;
using TelreVex.MagicBakery;
using Localization;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class GoalsPanelUI : MonoBehaviour
{
    #region Serialize Fields
        [SerializeField]
        protected Image _infiniteIcon;
        [SerializeField]
        protected GameObject normalLivesIcon;
        [SerializeField]
        protected GameObject hillClimbIcon;
        [SerializeField]
        protected TextMeshProUGUI _textLevelNum;
        [SerializeField]
        protected TextMeshProUGUI _textLivesNum;

        /// <summary>
        /// Fixed set of slots filled in list order; slots without a matching goal are hidden.
        /// </summary>
        [SerializeField]
        protected System.Collections.Generic.List<TopPanelUI.Goal> _goals;

        [SerializeField]
        private Color normalColor;

        [SerializeField]
        private Color hillClimbColor;
    #endregion

    private enum LivesType
    {
        Default,
        HillClimbLives
    }

    /// <summary>
    /// Holds Default until Fill calls SetLivesType.
    /// </summary>
    private LivesType _livesType;



    public void Fill()
    {
        SetLivesType();
        FillLevelCaption();
        FillLivesNum();

        if (HillClimbManager.IsHillClimbGame)
            FillHCGoals();
        else
            FillGoals();
    }
    public void SetLevelNumberCaption(string text)
    {
        _textLevelNum.text = text;
    }
    public void FillLevelCaption()
    {
        var progress = PlayerProgressManager.Instance.progress;
        
        // Hill-climb shows hcLevel + 1, so hcLevel 4 shows 5. Otherwise currentLevel + 1 is used
        // only in the LevelStart state inside the "Game" scene, and levelNumber is used in every
        // other case.
        int number = HillClimbManager.IsHillClimbGame ? progress.hcProgress.hcLevel + 1 :
            (StateManager.Instance.CurrentState.Equals(StateType.LevelStart) && LoaderScene.Instance.CurrentSceneName.Equals("Game")) ? progress.currentLevel + 1 : progress.levelNumber;

        // The localized format string receives the level number as its only argument.
        SetLevelNumberCaption(string.Format("LevelNumberFormat".Localize(LocalesCategory.Default), number));
    }

    public virtual void FillLivesNum()
    {
        // Unlimited lives hide the count only in Default mode; in hill-climb mode the number is
        // still shown.
        if (PlayerProgressManager.Instance.IsUnlimitedLife && _livesType.Equals(LivesType.Default))
        {
            _textLivesNum.text = string.Empty;

            if (_infiniteIcon != null)
                _infiniteIcon.gameObject.SetActive(true);
        }
        else
        {
            _textLivesNum.text = GetLivesCount().ToString();

            if (_infiniteIcon != null)
                _infiniteIcon.gameObject.SetActive(false);
        }
    }
    public void DecreaseLive(float delay)
    {
        // Shows one more than the stored count at once, then the real count after the delay, so
        // the player sees the drop. With 2 lives it reads 3, then 2.
        _textLivesNum.text = (GetLivesCount() + 1).ToString();
        DOVirtual.DelayedCall(delay, () =>
        {
            // Skips the update if the text component was destroyed before the delayed call ran.
            if(_textLivesNum)
                _textLivesNum.text = GetLivesCount().ToString();
        });
    }
    

    #region Filling in goals

        private void FillGoals()
        {
            for (int i = 0; i < _goals.Count; i++)
            {
                var target = _goals[i];
                
                // With four slots and two goals, slots 2 and 3 are hidden.
                if (i >= MatchManager.Instance.goals.Count)
                {
                    target.parentObject.SetActive(false);
                }
                else
                {
                    // The slot keeps a reference to the goal object itself.
                    target.goalLevel = MatchManager.Instance.goals[i];
                    target.parentObject.SetActive(true);

                    // A completed goal hides its count and shows the completion marker instead.
                    if (MatchManager.Instance.goals[i].IsComplete)
                    {
                        target.count.enabled = false;
                        target.complete.SetActive(true);
                    }
                    else
                    {
                        target.count.enabled = true;
                        target.count.text = MatchManager.Instance.goals[i].count.ToString();
                        target.complete.SetActive(false);
                    }

                    var sprite = GameManager.Instance.GetGoalsIcon(MatchManager.Instance.goals[i]);
                    target.item.sprite = sprite;
                    // Resets any earlier tint so the icon shows in its own colours.
                    target.item.color = Color.white;


                    var cellSetting = GameManager.Instance.GetCellSettings(MatchManager.Instance.goals[i]);

                    if (target.shadow != null)
                        target.shadow.gameObject.SetActive(false);
                }
            }
        }

        private void FillHCGoals()
        {
            for (int i = 0; i < _goals.Count; i++)
            {
                var target = _goals[i];
                var goals = HillClimbManager.GetCurrentHillClimbGoals();

                if (i >= goals.Count)
                {
                    target.parentObject.SetActive(false);
                }
                else
                {
                    target.goalLevel = goals[i];
                    target.parentObject.SetActive(true);

                    if (goals[i].IsComplete)
                    {
                        target.count.enabled = false;
                        target.complete.SetActive(true);
                    }
                    else
                    {
                        target.count.enabled = true;
                        target.count.text = goals[i].count.ToString();
                        target.complete.SetActive(false);
                    }

                    var sprite = GameManager.Instance.GetGoalsIcon(goals[i]);
                    target.item.sprite = sprite;
                    target.item.color = Color.white;

                    if (target.shadow != null)
                        target.shadow.gameObject.SetActive(false);
                }
            }
        }

    #endregion


    private void SetLivesType()
    {
        // Recomputed from the game mode on every Fill, so reusing the panel across modes switches
        // it over.
        _livesType = HillClimbManager.IsHillClimbGame ? LivesType.HillClimbLives : LivesType.Default;

        switch (_livesType)
        {
            case LivesType.Default:
                SetToNormalLives();
                break;
            case LivesType.HillClimbLives:
                SetToHillClimbLives();
                break;
            default:
                // Thrown for any value outside the two handled cases.
                throw new ArgumentOutOfRangeException();
        }
    }
    private void SetToNormalLives()
    {
        _livesType = LivesType.Default;

        // Normal mode uses size 72 and hill-climb mode 76; both setters also set the matching
        // colour and icon.
        _textLivesNum.fontSize = 72;
        _textLivesNum.color = normalColor;
        
        normalLivesIcon.SetActive(true);
        hillClimbIcon.SetActive(false);
    }
    private void SetToHillClimbLives()
    {
        _livesType = LivesType.HillClimbLives;

        _textLivesNum.fontSize = 76;
        _textLivesNum.color = hillClimbColor;
        
        normalLivesIcon.SetActive(false);
        hillClimbIcon.SetActive(true);
    }

    private int GetLivesCount()
    {
        // Hill-climb reads hcLivesCount; Default reads lifesCount.
        return _livesType.Equals(LivesType.HillClimbLives) ? 
            PlayerProgressManager.Instance.progress.hcProgress.hcLivesCount :
            PlayerProgressManager.Instance.progress.lifesCount;
    }
}
