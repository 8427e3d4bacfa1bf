/*
 * Activates a serialized set of scene objects once the privacy policy is accepted. This happens at
 * once in Awake if PrivacyPolicyChecker already reports acceptance, otherwise when its OnAccept
 * event fires.
 */
using UnityEngine;

namespace DorbeRo.Traveling.Initialize
{
    public class GameLoadingBehaviour : MonoBehaviour
    {
        [SerializeField] private GameObject[] initializationObjects;

        private void Awake()
        {
            if (PrivacyPolicyChecker.IsPrivacyPolicyAccepted)
            {
                StartLoading();
            }
            else
            {
                PrivacyPolicyChecker.OnAccept += StartLoading;
            }
        }

        private void StartLoading()
        {
            foreach (GameObject initializationObject in initializationObjects)
            {
                initializationObject.SetActive(true);
            }         
        }
    }
}
