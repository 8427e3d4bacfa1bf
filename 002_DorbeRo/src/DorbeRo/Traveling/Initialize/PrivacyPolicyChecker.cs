/*
 * Decides whether the privacy policy has been accepted by checking for a marker file, and shows a
 * native dialog asking for acceptance when it has not. A dialog result of 1 writes the marker and
 * raises OnAccept. Any other result opens a fixed web page and leaves the policy unaccepted, so
 * the next ShowPrivacyPolicyWindow call shows the dialog again.
 */
using System;
using System.IO;
using UnityEngine;
using DorbeRo.Constants;

namespace DorbeRo.Traveling.Initialize
{
    public static class PrivacyPolicyChecker
    {
        private const string PRIVACY_POLICY_PREFS_KEY = "PRIVACY_POLICY_ACCEPTED";

        public static bool IsPrivacyPolicyAccepted
        {
            // Both the folder and the "pp" file must exist. The path is built by plain
            // concatenation, so ModelsStoreFolder has to end with a path separator.
            get { return Directory.Exists(CommonConstants.ModelsStoreFolder) && File.Exists(CommonConstants.ModelsStoreFolder + "pp");}
            set
            {
                if (value)
                {
                    if (!Directory.Exists(CommonConstants.ModelsStoreFolder))
                    {
                        Directory.CreateDirectory(CommonConstants.ModelsStoreFolder);
                    }
                    // File.Create returns an open stream, which is disposed at once to free the
                    // handle on the empty marker. Assigning false does nothing and leaves any
                    // marker in place.
                    File.Create(CommonConstants.ModelsStoreFolder + "pp").Dispose();
                }
            }
        }

        /// <summary>
        /// Starts with an empty handler so OnAccept() can be invoked without subscribers and
        /// without a null check.
        /// </summary>
        public static event Action OnAccept = () => { };

        public static void ShowPrivacyPolicyWindow(string titleText, string bodyText, string linkText, string link, string acceptButtonText, string moreButtonText) {
            if (!IsPrivacyPolicyAccepted) {
                string fullLink = PackingLink(linkText, link);
                // bodyText is a format string whose {0} becomes the anchor tag. For example,
                // PackingLink("here", url) gives <a href='url'>here</a>.
                string bodyFullText = string.Format(bodyText, fullLink);
                MainNative.MainNativeController.ShowDialog(titleText, bodyFullText, moreButtonText, acceptButtonText, OnPrivacyPolicyAcceptedCallback);
            }
        }

        private static void OnPrivacyPolicyAcceptedCallback(int result)
        {
            if (result == 1)
            {
                IsPrivacyPolicyAccepted = true;
                OnAccept();
            }
            else
            {
                Application.OpenURL("https://www.game-studio.example/privacypolicy");
            }
        }

        public static string PackingLink(string linkWord, string url)
        {
            return "<a href='" + url + "'>" + linkWord + "</a>";
        }
    }
}
