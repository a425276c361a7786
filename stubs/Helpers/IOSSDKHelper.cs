// Stand-in for the iOS SDK (sign-in, billing, keyboard, screen): sign-in refuses, Pay answers unpaid, brightness is a held value.
namespace Helpers
{
    using System;
    using UnityEngine;

    public class IOSSDKHelper
    {
        static float brightness = 1f;
        static float? brightnessBefore;

        static public void InitSDK(string param, Action<string> callback)
        {
            if (callback != null)
                callback(param);
        }

        static public void Login(Action<string> success, Action<string> failure)
        {
            if (failure != null)
                failure("not signed in");
        }

        static public void Logout(Action<string> callback)
        {
            if (callback != null)
                callback("signed out");
        }

        static public void Pay(string product, Action<string> success, Action<string> failure)
        {
            if (failure != null)
                failure(product);
        }

        static public void Upload(string data, int type)
        {
            Debug.Log(string.Format("[IOSSDK] Upload({0}, {1})", data, type));
        }

        static public void ActiveKeyboard()
        {
            Debug.Log("[IOSSDK] ActiveKeyboard()");
        }

        static public void SetBrightness(float value)
        {
            if (brightnessBefore == null)
                brightnessBefore = brightness;
            brightness = value;
        }

        static public float GetBrightness()
        {
            return brightness;
        }

        static public float GetCurrentBrightness()
        {
            return brightness;
        }

        static public void RecoverBrightness()
        {
            if (brightnessBefore != null)
                brightness = brightnessBefore.Value;
            brightnessBefore = null;
        }
    }
}
