// Stand-in for the IGAWorks Android plugin (IgaworksUnityAOS.IgaworksUnityPluginAOS): headless, each call is logged.
using UnityEngine;

namespace IgaworksUnityAOS
{
    public class IgaworksUnityPluginAOS
    {
        /// <summary>
        /// Nothing is initialized or sent, where the plugin forwards each call to its native
        /// Android library.
        /// </summary>
        public static void InitPlugin()
        {
            Debug.Log("IGAWorks: InitPlugin()");
        }

        public class Common
        {
            public static void setUserId(string userId)
            {
                Debug.Log("IGAWorks: Common.setUserId(" + userId + ")");
            }

            public static void startSession()
            {
                Debug.Log("IGAWorks: Common.startSession()");
            }

            public static void endSession()
            {
                Debug.Log("IGAWorks: Common.endSession()");
            }
        }

        public class LiveOps
        {
            public static void setNotificationIconName(string name)
            {
                Debug.Log("IGAWorks: LiveOps.setNotificationIconName(" + name + ")");
            }

            /// <summary>
            /// The token is only logged, so no push registration takes place.
            /// </summary>
            public static void registerFCMToken(string token)
            {
                Debug.Log("IGAWorks: LiveOps.registerFCMToken(" + token + ")");
            }

            public static void requestPopupResource()
            {
                Debug.Log("IGAWorks: LiveOps.requestPopupResource()");
            }

            public static void resume()
            {
                Debug.Log("IGAWorks: LiveOps.resume()");
            }

            public static void showPopUp(string spaceKey)
            {
                Debug.Log("IGAWorks: LiveOps.showPopUp(" + spaceKey + ")");
            }
        }
    }
}
