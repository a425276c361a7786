// Stand-in for the game's map manager: loads levels through SceneManager and records the map switches it is told.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityCommon;

namespace SceneMap
{
    public class MapManager : SharedSingletonBehaviour<MapManager>
    {
        public bool MapCameraEnabled;
        public bool SceneAwake;
        public int TeleportSceneId;
        public HashSet<int> ActiveTriggers = new HashSet<int>();
        public HashSet<(int type, int value)> ShownObstacles = new HashSet<(int, int)>();

        protected override void Awake()
        {
            base.Awake();
            // Kept across the Single load that replaces the caller's scene.
            DontDestroyOnLoad(gameObject);
        }

        public void RealLoadLevel(string name, LoadScene loadScene)
        {
            loadScene.UpdateLoadInfo(1, 3, name);
            if (!Application.CanStreamedLevelBeLoaded(name))
            {
                loadScene.LoadFinish(false, "unknown scene " + name);
                return;
            }
            loadScene.UpdateLoadInfo(2, 3, name);
            SceneManager.LoadScene(name, LoadSceneMode.Single);
            StartCoroutine(FinishLoad(name, loadScene));
        }

        IEnumerator FinishLoad(string name, LoadScene loadScene)
        {
            yield return null;
            yield return new WaitUntil(() => SceneManager.GetSceneByName(name).isLoaded);
            loadScene.UpdateLoadInfo(3, 3, name);
            loadScene.LoadFinish(true, name);
        }

        public void EnableMapCamera(bool value)
        {
            MapCameraEnabled = value;
        }

        public void SetSceneAwake(bool value)
        {
            SceneAwake = value;
        }

        public void SetSceneSleep(bool value)
        {
            SceneAwake = !value;
        }

        public void ActiveEventTrigger(int id)
        {
            ActiveTriggers.Add(id);
        }

        public void DisactiveEventTrigger(int id)
        {
            ActiveTriggers.Remove(id);
        }

        public void InitTeleports(int sceneId)
        {
            TeleportSceneId = sceneId;
        }

        public void ShowSelectiveObstacle(int type, int value)
        {
            ShownObstacles.Add((type, value));
        }

        public void HideSelectiveObstacle(int type, int value)
        {
            ShownObstacles.Remove((type, value));
        }
    }
}
