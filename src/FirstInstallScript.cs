/*
 * Runs the first-install step as a coroutine. It compares the stored engine and resource versions
 * with the packaged ones to choose a full reinstall, a partial reinstall, or just emptying the
 * writable asset-bundle folder, and then records the new versions. Next it fetches each name in
 * the install_bundles config entry from streaming assets: zip archives are unzipped asynchronously
 * and tracked in mUnZipCount, and other files are written into the writable bundle folder. Once
 * every unzip callback has come back, the install canvas fades out and the application switches to
 * the loading state, while Update mirrors mockProgress onto the bar each frame.
 */
using System;
using System.IO;
using System.Collections;
using GameCore;
using CSGUI;
using UnityCommon;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using ConfigData;
using GameState;
using AStarPathFinder;
using GameLogic;
using Helpers;
using GameEffects;
using SceneMap;
using Common;
using System.Collections.Generic;
using UpdateSystem;
using Loaders;

public class FirstInstallScript : MonoBehaviour {

    private delegate void UnzipCallbacks(System.Object[] data);


	/// <summary>
	/// Resource version held in the writable path. Zero is read as nothing installed there yet, and
	/// the value is reloaded from AppDataModel after the install branch runs.
	/// </summary>
	public static int sWritablePathVersion = 0;
	/// <summary>
	/// Compared with sWritablePathVersion to detect an install laid over an older writable copy.
	/// </summary>
	public static int sAppVersion = 0;

	public GameObject installCanvas;
	public CanvasGroup canvasGroup;
	public Text  progressTxt;
	public Image progressValue;

	private MsgDispatcher.EventHandler m_OnUnzipCallback; 
	private MsgDispatcher.EventHandler m_OnUnzipProgress; 
	private string m_zip;

    /// <summary>
    /// Unzips started but not yet reported back through OnUnZip; WaitUnZipFinish waits for this to
    /// reach zero.
    /// </summary>
    int mUnZipCount = 0;

    /// <summary>
    /// Fraction from 0 to 1 of the bundle list handled so far, counted per entry rather than per
    /// byte.
    /// </summary>
    float mockProgress = 0.0f;

    bool isInstanlFinish = false;

    void Start()    {
		mockProgress = 0.0f;
		StartCoroutine(StartInstall());
	}

	IEnumerator StartInstall ()    {

        mockProgress = 0.0f;

        string bundleliststring = AppDataModel.AppConfig_GetString("install_bundles", string.Empty);
        // An empty config value splits into one empty name, and trailing commas add empty names;
        // the loop skips both.
        string[] bundlelist = bundleliststring.Split(',');

        string bundleURL = GamePath.StreamingAssetsAssetBundleURL;

        string U3DVesionKey = "UnityEngine.version";
        int appU3DVersion = AppDataModel.AppConfig_GetInt(U3DVesionKey, 0);
        int localU3DVersion = AppDataModel.GetVersionJsonByKey(U3DVesionKey);

        // A stored engine version of 0, or one older than the packaged value, rebuilds the
        // writable data from scratch. For example, app 2 over local 1 takes this branch.
        if (localU3DVersion == 0 || appU3DVersion > localU3DVersion)
        {
            GameLogger.LogInfo("UnityEngine 版本号更新了,等同于重新安装");
            sWritablePathVersion = 0;
            AppDataModel.CreateVersionJson();
            AppDataModel.SetVersionJsonByKey("INSTALL_FLAG", 1);
            yield return UpdateManager.Instance.FullReInstall();
        }
        else if (sWritablePathVersion != 0 && sAppVersion > sWritablePathVersion)
        {
            GameLogger.LogInfo("如果是覆盖安装，且包内内容比可读写目录内容的版本号高的情况！");
            AppDataModel.SetVersionJsonByKey("INSTALL_FLAG", 1);
            yield return UpdateManager.Instance.PartialReInstall();
        }
        else
        {
            GameLogger.LogInfo("FileHelper.CleanupDirectory");
            yield return FileHelper.CleanupDirectory(GamePath.WritableAssetBundlePath);
            AppDataModel.SetVersionJsonByKey("INSTALL_FLAG", 1);
        }

        AppDataModel.SetResourceVersion(AppDataModel.GetAppResourceVersion());
        // Max with 1 keeps the stored engine version nonzero, so a packaged value of 0 does not
        // force a full reinstall on every start.
        AppDataModel.SetVersionJsonByKey(U3DVesionKey, Mathf.Max(appU3DVersion, 1));

        sWritablePathVersion = AppDataModel.GetResourceVersion();

        GameLogger.LogInfo("sWritablePathVersion-->" + sWritablePathVersion);
        GameLogger.LogInfo("sAppVersion-->" + sAppVersion);

        GameLogger.LogInfo("StreamingAssetsURL-->" + GamePath.StreamingAssetsURL);
        GameLogger.LogInfo("StreamingAssetsAssetBundleURL-->" + GamePath.StreamingAssetsAssetBundleURL);
        //install_bundles=xxx,defaultcharacter.ab,words.ab,... 
        for (int i = 0; i < bundlelist.Length; i++) {
            var bundlename = bundlelist[i];

            if (string.IsNullOrEmpty(bundlename))
                continue;

            MsgDispatcher.SendMessage(GlobalEventType.INSTALL_ONPROGRESS, bundlename, i, bundlelist.Length);

            string bundlepath = null;
            // A leading slash selects a file at the streaming-assets root. A lone "/" fails the
            // length check and goes under the bundle URL.
            if (bundlename.Length > 1 && bundlename[0] == '/')
            {
                //取根目录下的文件
                bundlepath = GamePath.StreamingAssetsURL + bundlename.Substring(1);
            }
            else
            {
                bundlepath = bundleURL + bundlename;
            }

            // Yielding the request suspends the coroutine until the download ends; using disposes
            // it after its bytes are consumed.
            using (WWW www = new WWW(bundlepath))
            {
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    if (bundlepath.EndsWith(".zip"))
                    {
                        // The counter goes up before Unzip is called, so a callback that fires at
                        // once still balances it.
                        mUnZipCount += 1;
                        Helpers.ResourceHelper.Unzip(bundlename, www.bytes, GamePath.WritablePath, null, OnUnZip
                            );
                    }
                    else
                    {
                        // TrimStart removes the slash; otherwise Path.Combine would treat the name
                        // as rooted and drop the folder.
                        string path = Path.Combine(GamePath.WritableAssetBundlePath, bundlename.TrimStart('/'));
                        FileHelper.SaveBytes(path, www.bytes);
                    }
                }
                else
                {
                    // A failed download is only logged, and the loop and the install still carry
                    // on.
                    Debug.LogErrorFormat("install_bundles {0} {1}", bundlepath, www.error);
                }
            }

            // With 4 entries, progress is 0.5 after the second. Skipped empty names do not advance
            // it.
            mockProgress = (i + 1) / (float)bundlelist.Length;
        }

        // Holds the finish until every started unzip has reported.
        yield return WaitUnZipFinish();
        GameLogger.LogInfo("OnInstallFinish");
        OnInstallFinish(null);
    }

    /// <summary>
    /// Any nonzero code is logged as a failure, but the count still drops, so the wait can end.
    /// </summary>
    void OnUnZip(int code)
    {
        mUnZipCount -= 1;
        if (code != 0)
            Debug.LogError("unzip error");
    }

    IEnumerator WaitUnZipFinish()
    {
        while (mUnZipCount > 0)
        {
            yield return Yielders.EndOfFrame;
        }
    }

    void DoneRevert() { 
        
    }

	// Update is called once per frame
	void Update () {
		progressValue.fillAmount = mockProgress;
		// Convert.ToInt32 rounds, so 0.456 shows as 46%.
		progressTxt.text = Convert.ToInt32(mockProgress*100)+"%";
	}

	void LateUpdate(){

	}

	void FixedUpdate(){

	}

	void OnLevelLoaded(int level){

	}
	void OnDestroy(){
		MsgDispatcher.RemoveEventListener(GlobalEventType.INSTALL_ONPROGRESS, m_OnUnzipProgress);
		MsgDispatcher.RemoveEventListener(GlobalEventType.INSTALL_FINISH, m_OnUnzipCallback);

	}


	/// <summary>
	/// The only call here passes null, so the success path runs: the canvas fades over 0.5 s and is
	/// destroyed at 0.6 s, after the fade.
	/// </summary>
	private void OnInstallFinish(string errorcode) {
		if (errorcode == null) {
		    AppDataModel.SetOpenAppCount(1);
            isInstanlFinish = true;
            AppDataModel.SetAPILevel();
			
			canvasGroup.DOFade(0, 0.5f);
			Destroy (installCanvas, 0.6f);
            ApplicationStateController.ChangeState(ApplicationStateController.eApplicationState.eLoading);
        } else {
            CSGUIManager.Instance.ShowErrorBox(string.Format("unable install {0}", errorcode), string.Empty, LogType.Error);
        }
	}
}
