/*
 * Runs the language picker. When shown, it builds one row per GameLanguage value, fills the view,
 * then listens for choices. When hidden, it stops listening and clears the rows. A choice plays
 * the tap sound and changes the setting only for a language other than the current one. Closing
 * reopens the settings window.
 */
using System;
using System.Collections.Generic;
using Base.Managers;
using Casino.UI.Windows;
using Injection;
using DorbeRo.Consts.Unity;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.VO;

namespace DorbeRo.UI.Windows
{
    public class LanguagesWindowMediator : global::Traveling.UI.Windows.BaseWindowMediator<LanguagesWindowView, WindowData>
    {
        [Inject]
        private ITBLocalizationManager _localizationManager;

        [Inject]
        private ISettings _settings;

        [Inject]
        private ISpriteManager _spriteManager;

        [Inject]
        private ISoundManager _soundManager;

        public override void ShowStart()
        {
            base.ShowStart();
            // The rows are filled before CHOOSE is subscribed, so the current language's row
            // turning on during SetData does not reach TargetOnChoose.
            SetData();
            Target.CHOOSE += TargetOnChoose;
        }

        public override void HideEnd()
        {
            base.HideEnd();
            Target.CHOOSE -= TargetOnChoose;
            Target.Clear();
        }

        protected override void Close(bool byIconClick = false)
        {
            base.Close(byIconClick);
            WindowsManager.ForceOpen(WindowId.SETTINGS);
        }

        private void SetData()
        {
            LocalizeTitle();
            Target.SetData(GetData);
        }

        /// <summary>
        /// Builds a new list on every read. Each enum member's name serves as both its localization
        /// key and its sprite name, and IsOn is true only for the active language.
        /// </summary>
        private List<LanguageEntity> GetData
        {
            get
            {
                List<LanguageEntity> result = new List<LanguageEntity>();
                Array values = Enum.GetValues(typeof(GameLanguage));
                foreach (var value in values)
                {
                    result.Add(new LanguageEntity()
                    {
                        Language = (GameLanguage) value,
                        Name = LocalizationManager.Localize(value.ToString(), LocalesCategory.Languages),
                        Icon = _spriteManager.GetSprite(value.ToString()),
                        IsOn = _localizationManager.Language == (GameLanguage) value
                    });
                }

                return result;
            }
        }

        private void LocalizeTitle()
        {
            Target.TitleLabel =
                _localizationManager.Localize("SettingsPopUpChooseLanguageTitle", LocalesCategory.Default);
        }

        private void TargetOnChoose(GameLanguage language)
        {
            _soundManager.Play(AudioNames.TapButtonSound);
            // Reselecting the active language still plays the sound but leaves the setting
            // untouched.
            if (language != _localizationManager.Language)
            {
                _settings.SetLanguage(language);
            }
        }
    }
}
