// Stand-in for the game's map camera: a rig with a child camera object that carries the effects.
using UnityEngine;
using UnityCommon;
using GameState;
using ConfigData;

namespace Cameras
{
    public class MapCamera : SharedSingletonBehaviour<MapCamera>
    {
        public GameObject ChildCamera;
        public camera_config Current;
        public camera_config Stored;
        public float TweenSpeed;
        public DG.Tweening.Ease TweenEase;

        protected override void Awake()
        {
            base.Awake();
            ChildCamera = new GameObject("ChildCamera");
            ChildCamera.transform.SetParent(transform, false);
        }

        /// <summary>
        /// Applies the stored config of that id: the rig turns to its angles and the child camera
        /// moves back by its distance. An id with no config changes nothing.
        /// </summary>
        public void SetMapCameraParams(int id, bool storeValue, float tweenSpeed, DG.Tweening.Ease ease)
        {
            camera_config config;
            if (!Singleton<SceneModel>.Instance().cameraConfig.Data.TryGetValue(id, out config))
                return;
            transform.rotation = Quaternion.Euler(config.pitch, config.yaw, 0);
            ChildCamera.transform.localPosition = new Vector3(0, 0, -config.distance);
            Current = config;
            if (storeValue)
                Stored = config;
            TweenSpeed = tweenSpeed;
            TweenEase = ease;
        }
    }
}
