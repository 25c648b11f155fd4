using UnityEngine;
using Facebook.Unity;

namespace Facebook.Unity
{
    public class FacebookInit : MonoBehaviour
    {
        private void Awake()
        {
            // Check if FB SDK is initialized
            if (!FB.IsInitialized)
            {
                // Initialize the FB SDK
                FB.Init(() =>
                        {
                            // Signal an app activation App Event
                            FB.ActivateApp();
                        }
                    );
            }
            else
            {
                // Already initialized, signal an app activation App Event
                FB.ActivateApp();
            }
        }

        /// <summary>
        /// Resuming from background counts as a new app activation event.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus)
        {
            // Check the pauseStatus to see if we are in the foreground
            // or background
            if (!pauseStatus)
            {
                //app resume
                if (FB.IsInitialized)
                {
                    FB.ActivateApp();
                }
                else
                {
                    //Handle FB.Init
                    FB.Init( () => {
                        FB.ActivateApp();
                    });
                }
            }
        }
    }
}
