// Stand-in for the game's UI manager: an error box is logged with its title and text.
using UnityEngine;

namespace CSGUI
{
    public class CSGUIManager
    {
        static public readonly CSGUIManager Instance = new CSGUIManager();

        public void ShowErrorBox(string text, string title, LogType type)
        {
            Debug.LogFormat("CSGUIManager.ShowErrorBox [{0}] {1}: {2}", type, title, text);
        }
    }
}
