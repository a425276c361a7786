/*
 * Drives the startup loading screen. Start reads the develop flags, and DoStart prepares hashes,
 * language, level loading and event listeners and then runs DoLoading. InitializeAssetBundle loads
 * the bundle manifest and text settings, prepares the shader request, and preloads important
 * assets, behavior trees, action data, sprite configs and teleport data, reporting fixed progress
 * steps along the way. DoLoading then builds the effect and sound managers, preloads general
 * assets alongside the shader request, announces gameplay readiness and shows 100%. DestoryChecker
 * removes the component once both of those enumerators finish.
 */
namespace GameDLL {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using GameState;
    using AssetBundleBuilder;
    using GameEffects;
    using UnityCommon;
    using UnityEngine.SceneManagement;
    using Common;
    using PoolSystem;
    using UnityEngine.UI;
    using LuaInterface;
    using GameCore;
    using CustomShaders;
    using GameLogic;
    using Loaders;
    using System.Linq;
    using ConfigData;
    using TMPro;
    using AStarPathFinder;

    public class LoadingScript : MonoBehaviour
    {
        public enum LoadingStage
        {
            eNone,
            eInitModelAndControls,
            eInitAssetBundles,
            eLoadingConfigs,
            eFinish,
        }

        GameObject m_AssetBundleInitializer;
        bool m_bStartLoadNextScene = false;
        public Slider m_LoadingProgress;
        public Text m_LoadingText;
        public Text m_ProgressValueText;
        public string NextScene = "Login";

        float loadingProgress = 0;


        LoadingStage loadingStage = LoadingStage.eNone;
        bool IsRegEvent = false;
        bool isDebug = false;
        List<string> DebugText;
        string debugUploadUrl;
        bool DebugLoadDone;
        int loadCount = 0;

        int nSerializedGOToLoaded = 0;

        public GameObject[] m_LoadedGameObject;

        /// <summary>
        /// Shared by DoLoading and DestoryChecker. shadereq is assigned in InitializeAssetBundle,
        /// which must run first.
        /// </summary>
        IEnumerator generalAsset;
        IEnumerator shadereq;

        /// <summary>
        /// progressValue is the target percent set by OnLoadingProgress. mProgressValue is the
        /// shown percent, which FixedUpdate raises by 1 toward the target.
        /// </summary>
        int progressValue;
        int mProgressValue;
        Vector2 scrollPosition = Vector2.zero;
        /// <summary>
        /// While true, progress eases in FixedUpdate; when false, OnLoadingProgress writes the
        /// slider directly.
        /// </summary>
        bool isProgressAnimation = true;

        #region Loading Data
        public class SerializedGO
        {
            public string ab;
            public string asset;
            public string parent;

        }



        /// <summary>
        /// Enumerator that starts every load in its constructor and returns true from MoveNext
        /// until all callbacks have arrived. A coroutine that yields it therefore waits for the
        /// whole batch.
        /// </summary>
        public class PreloadLoader : IEnumerator
        {
            bool isDone = false;
            public PreloadLoader(List<AssetbundleProp> toLoadList)
            {
                DoPreloadAction(toLoadList);
            }

            int toLoadedCount;
            List<GameObject> loadedGameObject;

            void DoPreloadAction(List<AssetbundleProp> toLoadList)
            {
                // An empty list is done at once, and no callback will ever call CheckIsDone.
                if (toLoadList.Count <= 0)
                {
                    isDone = true;
                    return;
                }

                loadedGameObject = new List<GameObject>();
                // The count is set before any load starts, so callbacks that fire during the loop
                // are counted correctly.
                toLoadedCount = toLoadList.Count;
                for (int i = 0; i < toLoadList.Count; i++)
                {
                    AssetbundleProp parms = toLoadList[i];
                    int refCount = 1;
                    if (parms.type == AssetbundleProp.eType.GameObject)
                    {
                        AssetLoader.LoadAssetAsGameObject(
                            new object[] { parms, i },
                            parms.abname, string.IsNullOrEmpty(parms.assetName) ? null : parms.assetName,
                            true, refCount,
                            OnAssetGameObject, null, AssetBundleBuilder.eABLoadPriority.eMid);
                    }
                    else if (parms.type == AssetbundleProp.eType.ObjectArray)
                    {
                        // Object arrays load the whole bundle; assetName is not passed here.
                        AssetLoader.LoadAssetList<UnityEngine.Object>(
                            new object[] { parms },
                            parms.abname,
                            true, OnAssetObjectArray);

                    }    
                    else
                    {
                        AssetLoader.LoadAsset<UnityEngine.Object>(
                            new object[] { parms },
                            parms.abname, string.IsNullOrEmpty(parms.assetName) ? null : parms.assetName,
                            true, refCount,
                            OnAssetObject, null, AssetBundleBuilder.eABLoadPriority.eMid);
                    }

                }
            }

            void CheckIsDone()
            {
                // Instantiated objects are activated together, and only after the last load of the
                // batch has arrived.
                if (toLoadedCount <= 0)
                {
                    for (int i = 0; i < loadedGameObject.Count; i++)
                    {
                        GameObject go = loadedGameObject[i];
                        if (go != null)
                            go.SetActive(true);
                    }
                    isDone = true;
                }
            }

            void OnAssetGameObject(object[] args, GameObject prefab, IAssetRef assetRef)
            {
                assetRef.unloadFlag = false;
                --toLoadedCount;
                // A null prefab still counts as one finished load, so the batch can complete.
                if (prefab != null)
                {
                    AssetbundleProp parms = (AssetbundleProp)args[0];
                    string bootRoot = parms.bootRoot;
                    var go = UnityEngine.Object.Instantiate(prefab);
                    if (!string.IsNullOrEmpty(bootRoot))
                    {
                        // GameObject.Find only finds an active object. The false argument keeps
                        // the instance's local transform values, and siblingIndex sets its order
                        // under the root.
                        var rootTransform = GameObject.Find(bootRoot).transform;
                        go.transform.SetParent(rootTransform, false);
                        go.transform.SetSiblingIndex(parms.siblingIndex);
                    }
                    loadedGameObject.Add(go);
                }
                CheckIsDone();
            }

            void OnAssetObject(object[] args, UnityEngine.Object prefab, IAssetRef assetRef)
            {
                assetRef.unloadFlag = false;
                --toLoadedCount;
                CheckIsDone();
            }

            void OnAssetObjectArray(object[] args, UnityEngine.Object[] prefab, IAssetRef assetRef)
            {
                assetRef.unloadFlag = false;
                --toLoadedCount;
                CheckIsDone();
            }

            #region IEnumerator Imp
            public object Current
            {
                get
                {
                    return null;
                }
            }


            public bool MoveNext()
            {
                return !isDone;
            }
            /// <summary>
            /// Reset does nothing, so a loader can't be rerun; each batch builds a new one.
            /// </summary>
            public void Reset()
            {

            }
            #endregion IEnumerator Imp
        }

        #endregion class LoadingData


        #region Monobehaviour event
        // Use this for initialization
        void Awake()
        {
            // Survives scene loads until DestoryChecker destroys this component.
            DontDestroyOnLoad(this);
        }

        void Start()
        {
            PropertiesReader cfg = AppDataModel.GetAppConfig();
            isDebug = cfg.GetBool("develop", false);
            debugUploadUrl = cfg.GetString("develop_upload_url", string.Empty);
            // With develop on and an upload URL set, Start does not call DoStart, so loading does
            // not begin here.
            if (!isDebug || string.IsNullOrEmpty(debugUploadUrl))
            {
                DebugLoadDone = false;
                loadCount = 0;

                DoStart();
            }
        }

        void DoStart()
        {
            ActorStateMachineControllerBase.InitActionKeyHash();
            ParticleSystemAnimatorController.InitHash();

            Debug.Log("LoadingScript : start");
            m_bStartLoadNextScene = true;

            Language.Init();

            // Removed again at the end of InitializeAssetBundle.
            MsgDispatcher.AddEventListener(GlobalEventType.INSTALL_ONPROGRESS, new MsgDispatcher.EventHandler(OnAssetBundleInitLoadingProgress));

            LevelLoadingManager.Initialize();

            // StartCoroutine runs DoLoading up to its first yield inside this call, so
            // DLLLoader.Initialize runs before EntityDefines.Init and SubscribeEvent.
            StartCoroutine(DoLoading());

            EntityDefines.Init();

            SubscribeEvent();
        }

        void Update()
        {
        }

        IEnumerator DoLoading()
        {
            DLLLoader.Initialize();

            IEnumerator initAB = InitializeAssetBundle();
            // Waits for the whole asset-bundle setup, which also assigns shadereq.
            yield return initAB;

            GameObject newGO = new GameObject("#GameEffectMgr");
            newGO.AddComponent<GameEffectMgr>().LoadConfigs();
            Singleton<EffectBallisticsManager>.Instance().Init();
            GameCore.SoundManager.Instance.SetAssetDataSource(new GameCore.SoundDataModel());

            GameModeManager.Instance.OnApplicationLoading();

            generalAsset = PreLoadGeneralAssetAsync();
            StartCoroutine(generalAsset);
            // Relies on shadereq having been set during InitializeAssetBundle above.
            StartCoroutine(shadereq);
            StartCoroutine(DestoryChecker());

            yield return generalAsset;
            yield return shadereq;
            MsgDispatcher.SendMessageDelay(GlobalEventType.GAMEPLAY_READY);

            // With animation off, the 100% below goes straight onto the slider instead of easing.
            isProgressAnimation = false;
            OnLoadingProgress(100, 100, Lang.EnterGame + "...");
        }

        void LateUpdate()
        {
        }

        void FixedUpdate()
        {
            if (m_LoadingProgress != null && isProgressAnimation)
            {
                // Rises one percent per physics step: with a target of 70 and 60 shown, it takes
                // ten steps to catch up.
                if (mProgressValue < progressValue)
                    mProgressValue += 1;

                mProgressValue = Mathf.Min(mProgressValue, 100);

                m_LoadingProgress.value = mProgressValue / 100f;
                m_ProgressValueText.text = mProgressValue + "%";
            }
        }
        private void OnLevelLoaded(int level)
        {

        }

        void OnLuaUpdateFinish(System.Object[] parms)
        {
            StartCoroutine(InitializeAssetBundle());
        }

        IEnumerator InitializeAssetBundle()
        {
            // Progress goes through fixed milestones of 50, 60, 70 and 95 (twice), with the
            // trailing dots cycling.
            OnLoadingProgress(50, 100, Lang.EnterGame + ".");

            var abinit = AssetBundleCacheManager.StartLoading();
            // A null result from StartLoading is logged as an error, but loading carries on.
            if (abinit != null)
            {
                yield return StartCoroutine(abinit);

                Debug.Log("Initialize AssetBundleManifest ok");
            }
            else
            {
                Debug.LogError("Initialize AssetBundleManifest error");
            }


            OnLoadingProgress(60, 100, Lang.EnterGame + "..");
            InitTMP();

            OnLoadingProgress(70, 100, Lang.EnterGame + "...");

            // Shader count comes from LoadShaderCount (default 2); the request is stored here and
            // started later by DoLoading.
            shadereq = ShaderManager.Instance.LoadShader("shader.ab", AppDataModel.AppConfig_GetInt("LoadShaderCount", 2));

            OnLoadingProgress(95, 100, Lang.EnterGame + ".");

            AssetbundleProperty abpi = Singleton<AssetbundleProperty>.Instance();
            // Runs before the important-asset preload, which reads its list from this same
            // singleton.
            abpi.StartupApplication();

            var importentAsset = PreLoadImportentAssetAsync();
            StartCoroutine(importentAsset);
            yield return importentAsset;

            //本地行为树数据init
            ExternalBehaviorTreeManager.Init();
            //加载本地btd到btreeContainer
            ExternalBehaviorTreeManagerRequest ebtreq = new ExternalBehaviorTreeManagerRequest();
            ebtreq.onProgress = (int i, int c) =>
            {
            };
            yield return StartCoroutine(ebtreq);

            ActionDataSourceLoader.Init();

            ActionDataSourceLoaderRequest actreq = new ActionDataSourceLoaderRequest();
            actreq.onProgress = (int i, int c) =>
            {
            };
            yield return StartCoroutine(actreq);

            OnLoadingProgress(95, 100, Lang.EnterGame + "..");
            Singleton<SpriteConfig>.Instance().ReadSpriteAtlas(GamePath.WritablePath, "config/lookup/spritealtas.bytes");
            Singleton<SpriteConfig>.Instance().ReadSpriteAnimation(GamePath.WritablePath, "config/lookup/sprite_animations.bytes");

            Singleton<TeleportModel>.Instance().InitData();

            MsgDispatcher.RemoveEventListener(GlobalEventType.INSTALL_ONPROGRESS, new MsgDispatcher.EventHandler(OnAssetBundleInitLoadingProgress));
        }

        /// <summary>
        /// Converts index/maxi into a fraction and a whole-percent target: 70/100 gives 0.7 and a
        /// target of 70. The message is set either way, but only when the slider exists.
        /// </summary>
        void OnLoadingProgress(int index, int maxi, string message)
        {
            if (m_LoadingProgress != null)
            {
                m_LoadingText.text = message;

                float progressValue = (float)index / (float)maxi;
                this.progressValue = (int)(progressValue * 100);

                if (!isProgressAnimation)
                {
                    m_LoadingProgress.value = progressValue;
                    // The percent is a float, so 1 shows as 100%.
                    m_ProgressValueText.text = (progressValue * 100) + "%";
                }
            }
        }

        private void OnAssetBundleInitLoadingProgress(object[] args)
        {
            // args[0] must be a boxed int. Values 1 to 4 map to 60 through 75 percent; any other
            // value is ignored.
            int index = (int)args[0];

            switch (index)
            {
                case 1:
                    OnLoadingProgress(60, 100, Lang.EnterGame + "."); break;
                case 2:
                    OnLoadingProgress(65, 100, Lang.EnterGame + ".."); break;
                case 3:
                    OnLoadingProgress(70, 100, Lang.EnterGame + "..."); break;
                case 4:
                    OnLoadingProgress(75, 100, Lang.EnterGame + "."); break;
            }
        }

        void OnDestroy()
        {
            UnsubscribeEvent();

            Debug.Log("LoadingScript : OnDestroy");
            UnityEngine.Object.Destroy(m_AssetBundleInitializer);
            m_AssetBundleInitializer = null;
        }

        #endregion

        void OnDisable()
        {
            UnsubscribeEvent();
        }

        void SubscribeEvent()
        {
            // This flag lets OnDisable and OnDestroy both call UnsubscribeEvent while the listener
            // is removed only once.
            IsRegEvent = true;
            GameCore.MsgDispatcher.AddEventListener(GlobalEventType.STARTUPSCENE_PROGRESS, new MsgDispatcher.EventHandler(OnLoadingProgress));

        }

        void UnsubscribeEvent()
        {
            if (!IsRegEvent)
                return;

            IsRegEvent = false;

            GameCore.MsgDispatcher.RemoveEventListener(GlobalEventType.STARTUPSCENE_PROGRESS, new MsgDispatcher.EventHandler(OnLoadingProgress));
        }

        /// <summary>
        /// args[0] is a float fraction and args[1] is text. LoadScene sends -1 when it finishes,
        /// which leaves the slider unchanged and updates only the text.
        /// </summary>
        private void OnLoadingProgress(System.Object[] args)
        {
            string chunkName = (string)args[1];
            if (!string.IsNullOrEmpty(chunkName))
            {
                if (m_LoadingText != null)
                    m_LoadingText.text = chunkName;
            }

            float value = (float)args[0];
            if (value >= 0f && m_LoadingProgress != null)
            {
                m_LoadingProgress.value = value;
            }

        }

        void InitTMP()
        {
            var appconfig = AppDataModel.GetAppConfig();
            // Bundle path and asset name come from the app config, with defaults.
            string path = appconfig.GetString("TMP_AssetBundleName", "ui/textmeshpro_pak.ab");
            string name = appconfig.GetString("TMP_SettingsAssetName", "TMP Settings");

            TMP_Settings.CreateInstanceFromAssetBundle(path, name);
        }

        IEnumerator PreLoadImportentAssetAsync()
        {
            var asset = Singleton<AssetbundleProperty>.Instance();
            List<AssetbundleProp> bundleList = asset.ImportentAssetBundlePreloadList;
            // Returns the loader object, not an iterator block, so its loads start here at
            // construction.
            return new PreloadLoader(bundleList);
        }

        IEnumerator PreLoadGeneralAssetAsync()
        {
            var asset = Singleton<AssetbundleProperty>.Instance();
            List<AssetbundleProp> bundleList = asset.GeneralAssetBundlePreloadList;

            return new PreloadLoader(bundleList);
        }

        /// <summary>
        /// After the general assets and shaders finish, destroys this component (not its
        /// GameObject), which triggers OnDisable and OnDestroy.
        /// </summary>
        IEnumerator DestoryChecker()
        {
            yield return generalAsset;
            yield return shadereq;
            Destroy(this);
        }

        void PreloadScene()
        {
            MsgDispatcher.SendMessageDelay(GlobalEventType.START_PRELOADSCENE, "Login");
        }
    }
}
