/*
 * Turns an app state into a scene load: eLoading adds the Loading scene on top of the scenes
 * already loaded, and other values only log.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GameState
{
    public class ApplicationStateController
    {
        public enum eApplicationState
        {
            eLoading,
        }

        static public void ChangeState(eApplicationState state)
        {
            Debug.Log("ApplicationStateController.ChangeState " + state);
            if (state == eApplicationState.eLoading)
                SceneManager.LoadScene("Loading", LoadSceneMode.Additive);
        }
    }
}
