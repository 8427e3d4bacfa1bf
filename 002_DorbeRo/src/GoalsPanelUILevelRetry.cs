/*
 * Retry-screen variant of the goals panel that also fills a second lives text and controls a
 * heart-destroy animation. Its FillLivesNum ignores _livesType and reads the normal lifesCount.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using TelreVex.MagicBakery;

public class GoalsPanelUILevelRetry : GoalsPanelUI
{
    [SerializeField]
    protected TextMeshProUGUI _textLivesNumDecrease;
    [SerializeField]
    protected GameObject _heartDestroyAnimation;
    
    public override void FillLivesNum()
    {
        if (PlayerProgressManager.Instance.IsUnlimitedLife)
        {
            _textLivesNum.text = string.Empty;
            _textLivesNumDecrease.text = string.Empty;
            _infiniteIcon.gameObject.SetActive(true);
            _heartDestroyAnimation.SetActive(false);
        }
        else
        {
            _textLivesNum.text = PlayerProgressManager.Instance.progress.lifesCount.ToString();
            _textLivesNumDecrease.text = PlayerProgressManager.Instance.progress.lifesCount.ToString();
            _infiniteIcon.gameObject.SetActive(false);
            // The animation is switched on unless the previous state was BuyBooster. This branch
            // never switches it off.
            if (StateManager.Instance.stateController.PreviousState != StateType.BuyBooster)
            {
                _heartDestroyAnimation.SetActive(true);
            }
        }
    }
}
