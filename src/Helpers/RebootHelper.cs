/*
 * Restarts the app on Android through a Java object's doRestart call, quits the app on iOS, and on
 * any other platform only sends the player a notice.
 */
using UnityEngine;

namespace Helpers
{
    public static class RebootHelper
    {
        public static void Reboot()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    using (AndroidJavaClass jc = new AndroidJavaClass("j1.JF9"))
                    {
                        // Both Java references are disposed by the using blocks once doRestart has
                        // been called.
                        using (AndroidJavaObject jp = jc.CallStatic<AndroidJavaObject>("GetStance"))
                        {
                            jp.Call("doRestart", 2000);
                        }
                    }
                    break;
                case RuntimePlatform.IPhonePlayer:
                    Application.Quit();
                    break;
                default:
                    Framework.GameInterface.SendPlayerNotify("Reboot只对Android有效");
                    break;
            }
	   
        }
    }
}
