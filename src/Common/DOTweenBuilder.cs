/*
 * Builds DOTween tweeners for this object's transform from serialized lists of rotation, scale and
 * move steps, or from a shared DOTweenInfo looked up by sharedTweenID, and plays them
 * automatically when the component is enabled. Awake creates every tweener once, targets it at the
 * gameObject, keeps it alive after completion and records it in PlayingTweener. Start and OnEnable
 * play the tweens according to PlayMode, guarded by IsStarted so one activation plays once.
 * OnDisable rewinds them and clears the guard, and OnDestroy kills every tween that targets the
 * gameObject.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Common
{
    /// <summary>
    /// One rotation step: value is the target Euler angles for eLocal and eWorld, or the rotation
    /// added for the blend types; with speedBased set, DOTween reads duration as a speed instead of
    /// a time.
    /// </summary>
    [System.Serializable]
    public class DOTweenRotation
    {
        public bool speedBased = false;
        public float delay = 0;
        public float duration = 1;
        public RotateMode optionalRotationMode;
        public Vector3 value;
        public Ease easeType = Ease.OutQuad;
        public eDOTweenTransformType transformType;
    }

    /// <summary>
    /// Scale has no world variant in DOTween, so Awake sends eLocal and eWorld to the same DOScale
    /// call, and both blend types to DOBlendableScaleBy.
    /// </summary>
    [System.Serializable]
    public class DOTweenScale
    {
        public bool speedBased = false;
        public float delay = 0;
        public float duration = 1;
        public Vector3 value;
        public Ease easeType = Ease.OutQuad;
        public eDOTweenTransformType transformType;
    }

    [System.Serializable]
    public class DOTweenMove
    {
        public bool speedBased = false;
        public float delay = 0;
        public float duration = 1;
        public Vector3 value;
        public Ease easeType = Ease.OutQuad;
        public eDOTweenTransformType transformType;
    }

    /// <summary>
    /// A named set of the three step lists; a builder whose sharedTweenID resolves to one takes its
    /// list references in place of its own.
    /// </summary>
    [System.Serializable]
    public class DOTweenInfo
    {
        [SerializeField]
        public List<DOTweenRotation> mDOTweenRotation = null;
        [SerializeField]
        public List<DOTweenScale> mDOTweenScale = null;
        [SerializeField]
        public List<DOTweenMove> mDOTweenMove = null;
        public string name;
    }

    public class DOTweenBuilder : MonoBehaviour
    {
        [SerializeField]
        public List<DOTweenRotation> mDOTweenRotation = null;
        [SerializeField]
        public List<DOTweenScale> mDOTweenScale = null;
        [SerializeField]
        public List<DOTweenMove> mDOTweenMove = null;
        /// <summary>
        /// When false, Start, OnEnable and OnDisable do nothing, so tweens only run through the
        /// inspector buttons or other DOTween calls on this gameObject.
        /// </summary>
        public bool AutoPlay = true;
        /// <summary>
        /// Unity calls OnEnable before Start on first activation, so OnEnable plays the tweens and
        /// this flag makes Start return without playing them again.
        /// </summary>
        public bool IsStarted = false;
        public eDOTweenPlayMode PlayMode;
        /// <summary>
        /// Filled in Awake in list order: rotations, then scales, then moves.
        /// </summary>
        public List<Tweener> PlayingTweener;

        public string sharedTweenID;

        private void Awake()
        {
            // A null or empty ID, as the inspector leaves it, keeps the serialized lists.
            if (!string.IsNullOrEmpty(sharedTweenID))
            {
                // The lists of the returned info replace the serialized ones before any tweener is
                // built.
                var info = CSGUI.SlotPrefabCollection.Instance.GetDOTweenInfo(sharedTweenID);
                mDOTweenRotation = info.mDOTweenRotation;
                mDOTweenScale = info.mDOTweenScale;
                mDOTweenMove = info.mDOTweenMove;
            }
            
            PlayingTweener = new List<Tweener>();
            if (mDOTweenRotation != null)
            {
                for (int i = 0; i < mDOTweenRotation.Count; i++)
                {
                    DOTweenRotation info = mDOTweenRotation[i];
                    Tweener tweener = null;
                    // eLocal and eWorld tween to value as an absolute rotation in local or world
                    // space; the blend types rotate by value relative to the current rotation,
                    // which lets several tweens combine on the same transform.
                    switch (info.transformType)
                    {
                        case eDOTweenTransformType.eLocal:
                            {
                                tweener = transform.DOLocalRotate(info.value, info.duration, info.optionalRotationMode)
                                    .SetDelay(info.delay)
                                    .SetEase(info.easeType)
                                    .SetSpeedBased(info.speedBased);
                                break;
                            }
                        case eDOTweenTransformType.eWorld:
                            {
                                tweener = transform.DORotate(info.value, info.duration, info.optionalRotationMode)
                                .SetDelay(info.delay)
                                .SetEase(info.easeType)
                                .SetSpeedBased(info.speedBased);
                                break;
                            }
                        case eDOTweenTransformType.eBlendLocal:
                            {
                                tweener = transform.DOBlendableLocalRotateBy(info.value, info.duration, info.optionalRotationMode)
                                .SetDelay(info.delay)
                                .SetEase(info.easeType)
                                .SetSpeedBased(info.speedBased);
                                break;
                            }
                        case eDOTweenTransformType.eBlendWorld:
                            {
                                tweener = transform.DOBlendableRotateBy(info.value, info.duration, info.optionalRotationMode)
                                .SetDelay(info.delay)
                                .SetEase(info.easeType)
                                .SetSpeedBased(info.speedBased);
                                break;
                            }
                    }

                    // The gameObject target lets DOTween.Play, Restart and Kill reach all of these
                    // tweeners with one call, and turning off auto-kill keeps them after they
                    // complete so they can be replayed and rewound.
                    tweener.SetTarget(gameObject);
                    tweener.SetAutoKill(false);
                    tweener.SetRecyclable(true);
                    PlayingTweener.Add(tweener);
                }
            }

            if (mDOTweenScale != null)
            {
                for (int i = 0; i < mDOTweenScale.Count; i++)
                {
                    DOTweenScale info = mDOTweenScale[i];
                    Tweener tweener = null;
                    switch (info.transformType)
                    {
                        case eDOTweenTransformType.eLocal:
                        case eDOTweenTransformType.eWorld:
                            {
                                tweener = transform.DOScale(info.value, info.duration)
                                    .SetDelay(info.delay)
                                    .SetEase(info.easeType)
                                    .SetSpeedBased(info.speedBased);
                                break;
                            }
                        case eDOTweenTransformType.eBlendLocal:
                        case eDOTweenTransformType.eBlendWorld:
                            {
                                tweener = transform.DOBlendableScaleBy(info.value, info.duration)
                                    .SetDelay(info.delay)
                                    .SetEase(info.easeType)
                                    .SetSpeedBased(info.speedBased);
                                break;
                            }
                    }

                    tweener.SetTarget(gameObject);
                    tweener.SetAutoKill(false);
                    tweener.SetRecyclable(true);
                    PlayingTweener.Add(tweener);
                }
            }

            if (mDOTweenMove != null)
            {
                for (int i = 0; i < mDOTweenMove.Count; i++)
                {
                    DOTweenMove info = mDOTweenMove[i];
                    Tweener tweener = null;
                    // Move follows the rotation mapping: eLocal and eWorld move to value as a
                    // position, and the blend types move by value.
                    switch (info.transformType)
                    {
                        case eDOTweenTransformType.eLocal:
                            {
                                tweener = transform.DOLocalMove(info.value, info.duration)
                                    .SetDelay(info.delay)
                                    .SetEase(info.easeType)
                                    .SetSpeedBased(info.speedBased);
                                break;
                            }
                        case eDOTweenTransformType.eWorld:
                            {
                                tweener = transform.DOMove(info.value, info.duration)
                                .SetDelay(info.delay)
                                .SetEase(info.easeType)
                                .SetSpeedBased(info.speedBased);
                                break;
                            }
                        case eDOTweenTransformType.eBlendLocal:
                            {
                                tweener = transform.DOBlendableLocalMoveBy(info.value, info.duration)
                                .SetDelay(info.delay)
                                .SetEase(info.easeType)
                                .SetSpeedBased(info.speedBased);
                                break;
                            }
                        case eDOTweenTransformType.eBlendWorld:
                            {
                                tweener = transform.DOBlendableMoveBy(info.value, info.duration)
                                .SetDelay(info.delay)
                                .SetEase(info.easeType)
                                .SetSpeedBased(info.speedBased);
                                break;
                            }
                    }

                    tweener.SetTarget(gameObject);
                    tweener.SetAutoKill(false);
                    tweener.SetRecyclable(true);
                    PlayingTweener.Add(tweener);
                }
            }
        }

        /// <summary>
        /// Inspector button that plays every tween targeting this gameObject from where each one
        /// stands.
        /// </summary>
        [AdvancedInspector.Inspect]
        private void Run()
        {
            DOTween.Play(gameObject);
        }

        /// <summary>
        /// Inspector button that restarts every tween targeting this gameObject, including its
        /// delay.
        /// </summary>
        [AdvancedInspector.Inspect]
        private void Restart()
        {
            DOTween.Restart(gameObject, true);
        }

        [AdvancedInspector.Inspect]
        private void DORewind()
        {
            // Walks the list backwards and rewinds only tweens that have been initialized; when
            // two tweeners drive the same property, the earlier one's start value is applied last
            // and remains.
            for (int i = PlayingTweener.Count - 1; i > -1; i--)
            {
                Tween tween = PlayingTweener[i];
                if (tween != null && tween.IsInitialized())
                {
                    tween.Rewind(true);
                }
            }
        }

        /// <summary>
        /// eOnce plays tweens from their current position, and eRestart replays them from the start
        /// with their delay; any other PlayMode plays nothing.
        /// </summary>
        void DOAnimation()
        {
            switch (PlayMode)
            {
                case eDOTweenPlayMode.eOnce:
                    {
                        DOTween.Play(gameObject);
                        break;
                    }
                case eDOTweenPlayMode.eRestart:
                    {
                        DOTween.Restart(gameObject, true);
                        break;
                    }
            }
        }

        private void Start()
        {
            if (!AutoPlay)
            {
                return;
            }
            if (IsStarted)
            {
                return;
            }
            IsStarted = true;
            DOAnimation();
        }

        private void OnEnable()
        {
            if (!AutoPlay)
            {
                return;
            }
            if (IsStarted)
            {
                return;
            }
            IsStarted = true;
            DOAnimation();
        }

        /// <summary>
        /// Rewinding every tweener on disable returns the transform to the tweens' start values,
        /// and clearing IsStarted lets the next OnEnable play them again.
        /// </summary>
        private void OnDisable()
        {
            if (!AutoPlay)
            {
                return;
            }
            IsStarted = false;
            if (PlayingTweener != null)
            {
                for (int i = 0; i < PlayingTweener.Count; i++)
                {
                    PlayingTweener[i].Rewind();
                }
            }
        }

        /// <summary>
        /// Passing false kills without completing, so the transform keeps whatever values the
        /// tweens last applied.
        /// </summary>
        private void OnDestroy()
        {
            DOTween.Kill(gameObject, false);
        }
    }
}
