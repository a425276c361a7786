/*
 * Reports storage and memory sizes and a device identifier through IPhoneNative, with one
 * implementation per platform. PhoneNativeHelperManager's static Instance picks the implementation
 * once from Application.platform and forwards every call to it. Android calls static Java methods,
 * iOS uses native functions for RAM and Unity's device identifier, and every other platform gets
 * zeros and an empty string.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using LuaInterface;

namespace Helpers
{
    [NoToLua]
    public class PhoneNativeHelperAndroid : IPhoneNative
    {
        /// <summary>
        /// Each construction replaces the shared static javaClass, which stays null until the first
        /// instance is built.
        /// </summary>
        public PhoneNativeHelperAndroid()
        {
            javaClass = new AndroidJavaClass(javaClassName);
        }

        public long GetROMTotalSpace()
        {
            // Each query is a static Java call with no arguments that returns the value unchanged.
            return javaClass.CallStatic<long>("GetROMTotalSpace");
        }

        public long GetROMFreeSpace()
        {
            return javaClass.CallStatic<long>("GetROMFreeSpace");
        }

        public long GetRAMTotalSpace()
        {
            return javaClass.CallStatic<long>("GetRAMTotalSpace");
        }

        public long GetRAMFreeSpace()
        {
            return javaClass.CallStatic<long>("GetRAMFreeSpace");
        }

        public string GetIMEI()
        {
            return javaClass.CallStatic<string>("GetIMEI");
        }

        private static AndroidJavaClass javaClass=null;

        private static string javaClassName = "com.solrizo.game.ToolActivity";
    }

    [NoToLua]
    public class PhoneNativeHelperDefault : IPhoneNative
    {
        public long GetROMTotalSpace()
        {
            return 0;
        }

        public long GetROMFreeSpace()
        {
            return 0;
        }

        public long GetRAMTotalSpace()
        {
            return 0;
        }

        public long GetRAMFreeSpace()
        {
            return 0;
        }

        public string GetIMEI()
        {
            return String.Empty;
        }
    }

    [NoToLua]
    public class PhoneNativeHelperIOS : IPhoneNative
    {
        [DllImport("__Internal")]
        internal static extern long getTotalMemorySize();

        [DllImport("__Internal")]
        internal static extern long getAvailableMemorySize();

        [DllImport("__Internal")]
        internal static extern long getUsedMemorySize();
        
        /// <summary>
        /// ROM sizes are not queried on iOS and always read 0.
        /// </summary>
        public long GetROMTotalSpace()
        {
            return 0;
        }

        public long GetROMFreeSpace()
        {
            return 0;
        }

        public long GetRAMTotalSpace()
        {
            return getTotalMemorySize();
        }

        public long GetRAMFreeSpace()
        {
            return getAvailableMemorySize();
        }

        public string GetIMEI()
        {
            // Returns Unity's device unique identifier as the IMEI value.
            return SystemInfo.deviceUniqueIdentifier;
        }
    }

    [NoToLua]
    public class PhoneNativeHelperManager : IPhoneNative
    {
        IPhoneNative _instance = null;
        /// <summary>
        /// Private, so the only instance is the static Instance. The editor and desktop platforms
        /// fall to the default case.
        /// </summary>
        PhoneNativeHelperManager()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    _instance = new PhoneNativeHelperAndroid();
                    break;
                case RuntimePlatform.IPhonePlayer:
                    _instance = new PhoneNativeHelperIOS();
                    break;
                default:
                    _instance = new PhoneNativeHelperDefault();
                    break;
            }
        }

        public static readonly PhoneNativeHelperManager Instance = new PhoneNativeHelperManager();

        public long GetROMTotalSpace()
        {
            return _instance.GetROMTotalSpace();
        }

        public long GetROMFreeSpace()
        {
            return _instance.GetROMFreeSpace();
        }

        public long GetRAMTotalSpace()
        {
            return _instance.GetRAMTotalSpace();
        }

        public long GetRAMFreeSpace()
        {
            return _instance.GetRAMFreeSpace();
        }

        public string GetIMEI()
        {
            return _instance.GetIMEI();
        }       
    }

}
