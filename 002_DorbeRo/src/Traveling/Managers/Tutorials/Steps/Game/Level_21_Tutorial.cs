/*
 * Freezes the board for a message. It turns the blocker and the field block on, disables cells,
 * enables generators and shows a centred popup with Continue. After the click it cleans up and
 * turns the field block and blocker off again. This file queues no analytics report and no
 * TutorialCompleteAction; Complete is still called.
 */
using System.Collections.Generic;
using Injection;
using Base.Managers;
using DorbeRo.Managers;
using DorbeRo.Managers.Analytics;
using DorbeRo.Tutorial;
using DorbeRo.UI.Tutorial;
using UnityEngine;

namespace Traveling.Managers.Tutorials.Steps.Game
{
    public class Level_21_Tutorial : TutorialAction
    {
        [Inject] private ITBLocalizationManager _tbLocalizationManager;

        public override bool Do()
        {
            Validate();
            
            return false;
        }

        private void Validate()
        {
            // The board stays blocked until the two actions at the end switch these states off.
            AddAction(new TutorialBlockerAction(true));
            AddAction(new TutorialSetBlockFieldStateAction(true));
            AddAction(new TutorialDisableCellsAction());
            // Generators are enabled after all cells are disabled.
            AddAction(new TutorialEnableGeneratorsAction());
            AddAction(new TutorialShowPopupAction(new TutorialPopupEntity
            {
                Text = _tbLocalizationManager.Localize("TUTORIAL_LEVEL_21_STEP_1", LocalesCategory.Tutorial),
                ButtonText = _tbLocalizationManager.Localize("Continue"),
                ButtonEnabled = true,
                Position = PopupPosition.Center,
            }));

            AddAction(new TutorialWaitForTargetClickAction(new List<UILinkKey> { UILinkKey.TutorialContinueButton }));
            
            AddAction(new TutorialCleanupAction());

            // Undoes the two states set at the start, in reverse order: the field block first,
            // then the blocker.
            AddAction(new TutorialSetBlockFieldStateAction(false));
            AddAction(new TutorialBlockerAction(false));
            
            Complete();
        }
    }
}
