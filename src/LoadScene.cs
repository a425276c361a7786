/*
 * Loading-scene component. It asks MapManager to load the scene named in the static nextSceneName
 * and relays progress as STARTUPSCENE_PROGRESS events, which LoadingScript shows on its slider and
 * text. Callers set nextSceneName and sceneID before this scene starts. LoadFinish marks the scene
 * ready, enters the scene map only on success, and broadcasts LOADSCENE_END with the result.
 */
using SceneMap;
using GameState;
using UnityCommon;
using PoolSystem;
using UnityEngine;
using GameCore;


public class LoadScene : MonoBehaviour
{
    static LoadScene mSingleton;
    static public int sceneID;
    static public string nextSceneName;
    static public string nextSceneDataName;
    static private bool mIsSceneReady = false;

    static public bool IsSceneReady
    {
        get
        {
            return mIsSceneReady;
        }
    }

    float deltaTime = 0.1f;
    float timeCounter;
    int CurDestValue;
    int resultCode;

    void Start()
    {
        // A second instance logs and returns without loading; only the instance that holds
        // mSingleton clears it.
        if (mSingleton != null)
        {
            Debug.LogError("duplicated LoadScene");
            return;
        }

        mSingleton = this;

        mIsSceneReady = false;
        PoolManager.ClearDespawned();
        LoadNextScene();
    }

    void OnDestroy()
    {
        if (mSingleton == this)
            mSingleton = null;
    }

    protected void LoadNextScene()
    {
        CurDestValue = 0;
        timeCounter = 0.0f;
        deltaTime = 0.1f;
        resultCode = 1;
        MapManager.Instance.RealLoadLevel(nextSceneName, this);
    }

    public void UpdateLoadInfo(int iState, int iMax, string info)
    {
        // Float division: state 3 of 4 sends 0.75, and an iMax of 0 gives infinity or NaN.
        float progress = (float)iState / (float)iMax;
        MsgDispatcher.SendMessage(GlobalEventType.STARTUPSCENE_PROGRESS, progress, info);
    }

    public void LoadFinish(bool ret, string info)
    {
        if (ret)
        {
            GameModeManager.Instance.EnterSceneMap();
        }
        // Ready is set whether or not the load succeeded.
        mIsSceneReady = true;
        // -1 tells LoadingScript to keep the bar as it is and show only the info text.
        MsgDispatcher.SendMessage(GlobalEventType.STARTUPSCENE_PROGRESS, -1f, info);

        MsgDispatcher.SendMessage(GlobalEventType.LOADSCENE_END, sceneID, ret, info);
    }
}
