/*
 * Forwards Unity's focus, start and pause callbacks to the application behaviour service.
 * Initialize must be called before Unity raises these callbacks, since they use the stored service
 * without a null check.
 */
using Match2.Services;
using UnityEngine;

namespace Unity.Behaviours
{
    public class UnityApplicationBehaviour : MonoBehaviour
    {
        private ApplicationBehaviourService _applicationBehaviourService = default;

        public UnityApplicationBehaviour()
        {
            
        }

        public void Initialize(ApplicationBehaviourService applicationBehaviourService)
        {
            _applicationBehaviourService = applicationBehaviourService;
        }

        private void OnApplicationFocus(bool focus)
        {
            _applicationBehaviourService.OnFocus(focus);
        }

        private void Start()
        {
            _applicationBehaviourService.OnStart();
        }

        private void OnApplicationPause(bool pause)
        {
            // Unity reports pausing and resuming through one flag; true maps to OnPause and false
            // to OnResume.
            if (pause)
            {
                _applicationBehaviourService.OnPause();
            }
            else
            {
                _applicationBehaviourService.OnResume();
            }
        }
    }
}
