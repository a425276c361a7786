// Stand-in for the game's player notice: logs and records each text it is sent.
using System.Collections.Generic;
using UnityEngine;

namespace Framework
{
    static public class GameInterface
    {
        static public List<string> PlayerNotices = new List<string>();

        static public void SendPlayerNotify(string text)
        {
            Debug.Log("[PlayerNotify] " + text);
            PlayerNotices.Add(text);
        }
    }
}
