/*
 * Sends info messages to the Unity console through Debug.Log.
 */
using UnityEngine;

namespace Common
{
    public class GameLogger
    {
        static public void LogInfo(string message)
        {
            Debug.Log(message);
        }
    }
}
