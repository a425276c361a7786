/*
 * Runs IEnumerator work on this singleton behaviour as CoroutineTask objects. Each task drives its
 * enumerator through its own DoTask coroutine, so it can be paused, stopped, or ended when its
 * bound object is destroyed. Each finish or Stop call reports through onTaskComplate, passing true
 * when the enumerator ran out and false otherwise. Tasks passed through AddTask are kept by name
 * in the static taskLookup, which the name-based Play, Stop, Pause, Resume and Restart methods
 * read, and the completion handler removes the entry again. The wait and loop helpers wrap Unity
 * yield instructions into such tasks and return them to the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;

namespace Common
{
    /// <summary>
    /// 协程任务管理
    /// </summary>
    [NoToLua]
    public class CoroutineTaskManager : UnityCommon.SharedSingletonBehaviour<CoroutineTaskManager>
    {
        #region CoroutineTask

        /// <summary>
        /// A task becomes running when Play starts DoTask. It stops running when its enumerator is
        /// exhausted or when Stop is called, including the Stop that DoTask makes itself once
        /// bindObject is destroyed.
        /// </summary>
        public class CoroutineTask
        {
            private static long taskId = 1;

            /// <summary>
            /// Builds the completion handler around the optional callback, picks the bound object
            /// and, with autoStart, begins running before the constructor returns.
            /// </summary>
            public CoroutineTask(IEnumerator enumer, Action<bool> callback = null, object bindObject = null, bool autoStart = true)
            {
                // Default name is the enumerator's hash code, empty for a null enumerator. The named
                // constructor overwrites it after this body has run.
                name = null == enumer ? string.Empty : enumer.GetHashCode().ToString();
                this.enumer = enumer;
                // Every completion, whether success or Stop, takes the task's name out of the
                // lookup, when this task holds it, before the user callback runs.
                onTaskComplate += comp =>
                {
                    CoroutineTask held = null;
                    if (taskLookup.TryGetValue(this.name, out held) && held == this)
                    {
                        taskLookup.Remove(this.name);
                    }
                    if (null != callback)
                    {
                        callback(comp);
                    }
                };

                if (null == bindObject)
                {
                    // With no bindObject given, the task binds to the manager's own gameObject,
                    // which Awake marks DontDestroyOnLoad, so such a task ends only by finishing
                    // or by Stop.
                    this.bindObject = Instance.gameObject;
                }
                else
                {
                    this.bindObject = bindObject;
                }

                running = false;
                paused = false;

                if (autoStart)
                {
                    // StartCoroutine runs DoTask up to its first yield before returning. A task
                    // whose enumerator is already empty therefore completes here, inside the
                    // constructor, and for the named constructor this happens while name still
                    // holds the hash-code default.
                    Play();
                }

                ++taskId;
            }

            public delegate void TaskComplateCallback(bool success);

            /// <summary>
            /// Assigning this property with = replaces the constructor's handler, and with it the
            /// lookup removal and the user callback; += keeps them.
            /// </summary>
            public TaskComplateCallback onTaskComplate { get; set; }

            public IEnumerator enumer { get; private set; }

            public string name { get; private set; }

            public object bindObject { get; private set; }

            public bool running { get; private set; }

            public bool paused { get; private set; }

            public Coroutine coroutine { get; private set; }


            public CoroutineTask(string name, IEnumerator enumer, Action<bool> callBack = null, object bindObject = null, bool autoStart = true) : this(enumer, callBack, bindObject, autoStart)
            {
                this.name = name;
            }

            /// <summary>
            /// Play does not stop an earlier DoTask coroutine, so callers that rerun a task Stop it
            /// first, as Restart does.
            /// </summary>
            public void Play()
            {
                running = true;
                coroutine = Instance.StartCoroutine(DoTask());
            }

            public void Stop()
            {
                running = false;
                // Stopping the coroutine ends its DoTask loop at once, so a later Play does not
                // leave two loops advancing the enumerator.
                if (null != coroutine)
                {
                    Instance.StopCoroutine(coroutine);
                }
                // The false completion is reported on every Stop call, whether or not the task was
                // still running.
                onTaskComplate(false);
            }

            /// <summary>
            /// Pausing only stops MoveNext calls. DoTask keeps yielding one frame at a time and
            /// still checks the bound object, so a paused task is stopped if that object is
            /// destroyed.
            /// </summary>
            public void Pause()
            {
                paused = true;
            }

            public void Resume()
            {
                paused = false;
            }

            /// <summary>
            /// Advances the enumerator one step per loop and yields its Current to Unity, so a
            /// yielded WaitForSeconds or similar instruction is awaited before the next MoveNext. A
            /// null enumerator counts as finished and completes with true on the first pass.
            /// </summary>
            private IEnumerator DoTask()
            {
                var e = enumer;
                while (running)
                {
                    // For a UnityEngine.Object, Equals(null) turns true once the object is
                    // destroyed; a plain C# object using the default Equals never matches null
                    // here.
                    if (bindObject.Equals(null))
                    {
                        if (Debug.isDebugBuild)
                        {
                            Debug.LogWarning("[协程中断] 因为绑定物体被删除所以停止协程");
                        }
                        Stop();
                        yield break;
                    }
                    if (paused)
                    {
                        yield return null;
                    }
                    else
                    {
                        if (null != e && e.MoveNext())
                            yield return e.Current;
                        else
                        {
                            // running is cleared before the callback, so the handler sees a
                            // finished task, and the while test ends the loop right after it.
                            running = false;
                            onTaskComplate(true);
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Holds only tasks registered through AddTask, one per name; unnamed tasks are keyed by
        /// their enumerator's hash code.
        /// </summary>
        private static Dictionary<string, CoroutineTask> taskLookup = new Dictionary<string, CoroutineTask>();

        protected override void Awake()
        {
            base.Awake();
            taskLookup = new Dictionary<string, CoroutineTask>();
            DontDestroyOnLoad(gameObject);
            // HideAndDontSave keeps the manager object out of the hierarchy view and out of saved
            // scenes.
            gameObject.hideFlags |= HideFlags.HideAndDontSave;
        }


        /// <summary>
        /// 添加一个新任务，使用CoroutineTask实例
        /// </summary>
        /// <param name="taskName">任务名称</param>
        /// <param name="enumer">协程携带的IEnumerator</param>
        /// <param name="bindObject">绑定物体，如果为空则绑定协程管理类</param>
        /// <param name="autoStart">是否自动开始</param>
        public void AddTask(string taskName, IEnumerator enumer, Action<bool> callBack = null, object bindObject = null, bool autoStart = true)
        {
            // On a duplicate name no new task is built: the held task is restarted and the
            // enumerator, callback and bindObject given here are dropped.
            if (taskLookup.ContainsKey(taskName))
            {
                if (Debug.isDebugBuild)
                {
                    Debug.LogError(string.Format("[添加新任务] 任务重名:{0}！", taskName));
                }
                Restart(taskName);
            }
            else
            {
                CoroutineTask task = new CoroutineTask(taskName, enumer, callBack, bindObject, autoStart);
                AddTask(task);
            }
        }

        /// <summary>
        /// 添加一个新任务，使用CoroutineTask实例
        /// </summary>
        /// <param name="enumer">协程携带的IEnumerator</param>
        /// <param name="bindObject">绑定物体，如果为空则绑定协程管理类</param>
        /// <param name="autoStart">是否自动开始</param>
        public void AddTask(IEnumerator enumer, Action<bool> callBack = null, object bindObject = null, bool autoStart = true)
        {
            // The key is the enumerator's hash code, so a second task over the same enumerator
            // instance falls into the duplicate branch of AddTask(CoroutineTask).
            CoroutineTask task = new CoroutineTask(enumer, callBack, bindObject, autoStart);
            AddTask(task);
        }

        /// <summary>
        /// 添加一个新任务，使用CoroutineTask实例
        /// </summary>
        /// <param name="task"></param>
        public void AddTask(CoroutineTask task)
        {
            // Duplicates are judged by name alone, not by whether the held task is the same object
            // as the one passed.
            if (taskLookup.ContainsKey(task.name))
            {
                if (Debug.isDebugBuild)
                {
                    Debug.LogError(string.Format("[添加新任务] 任务重名:{0}！", task.name));
                }
                Restart(task.name);
                // The new task was started when it was built; it is discarded like a new
                // enumerator with a held name.
                task.Stop();
            }
            else if (task.running || null == task.coroutine)
            {
                // A task that already ended, for example in its constructor, is not held.
                taskLookup.Add(task.name, task);
            }
        }

        /// <summary>
        /// 开始某个任务
        /// </summary>
        /// <param name="taskName">任务名称</param>
        public void Play(string taskName)
        {
            // The name-based controls below share one pattern: an unknown name is logged only in
            // debug builds and otherwise ignored.
            CoroutineTask task = null;
            if (!taskLookup.TryGetValue(taskName, out task))
            {
                if (Debug.isDebugBuild)
                {
                    Debug.LogError(string.Format("[开始任务] 不存在该任务:{0}！", taskName));
                }
                return;
            }
            task.Play();
        }

        /// <summary>
        ///  停止任务
        /// </summary>
        /// <param name="taskName">任务名称</param>
        public void Stop(string taskName)
        {
            CoroutineTask task = null;
            if (!taskLookup.TryGetValue(taskName, out task))
            {
                if (Debug.isDebugBuild)
                {
                    Debug.LogError(string.Format("[停止任务] 不存在该任务:{0}！", taskName));
                }
                return;
            }
            // Stop removes the name from taskLookup through the completion handler, so later Play
            // or Resume calls with this name no longer find the task.
            task.Stop();
        }

        /// <summary>
        ///  恢复任务
        /// </summary>
        /// <param name="taskName">任务名称</param>
        public void Resume(string taskName)
        {
            CoroutineTask task = null;
            if (!taskLookup.TryGetValue(taskName, out task))
            {
                if (Debug.isDebugBuild)
                {
                    Debug.LogError(string.Format("[重新开始任务] 不存在该任务:{0}！", taskName));
                }
                return;
            }
            task.Resume();
        }

        /// <summary>
        /// 暂停任务
        /// </summary>
        /// <param name="taskName">任务名称</param>
        public void Pause(string taskName)
        {
            CoroutineTask task = null;
            if (!taskLookup.TryGetValue(taskName, out task))
            {
                if (Debug.isDebugBuild)
                {
                    Debug.LogError(string.Format("[暂停任务] 不存在该任务:{0}！", taskName));
                }
                return;
            }
            task.Pause();
        }

        /// <summary>
        /// 重启任务
        /// </summary>
        /// <param name="taskName">任务名称</param>
        public void Restart(string taskName)
        {
            CoroutineTask task = null;
            if (!taskLookup.TryGetValue(taskName, out task))
            {
                if (Debug.isDebugBuild)
                {
                    Debug.LogError(string.Format("[重新开始任务] 不存在该任务:{0}！", taskName));
                }
                return;
            }
            // Stop takes the task out of the lookup through its completion handler. Play runs the
            // same instance again, without resetting its enumerator, and AddTask puts it back.
            Stop(taskName);
            task.Play();
            AddTask(task);
        }

        /// <summary>
        /// 停止所有任务
        /// </summary>
        public void StopAll()
        {
            // Values are copied to a list first because each Stop removes its own entry through
            // the completion handler, and removing from a Dictionary while enumerating it throws.
            List<CoroutineTask> coroutineTasks = new List<CoroutineTask>();
            foreach (var coroutineTask in taskLookup.Values)
            {
                coroutineTasks.Add(coroutineTask);
            }
            for (int i = 0; i < coroutineTasks.Count; i++)
            {
                coroutineTasks[i].Stop();
            }
        }



        #region 协程API
        /// <summary>
        /// Each of these wraps a single Unity yield instruction, so a task built on one completes
        /// with true once that wait is over.
        /// </summary>
        private IEnumerator IWaitForSeconds(float time)
        {
            yield return new WaitForSeconds(time);
        }
        private IEnumerator IWaitForEndOfFrame()
        {
            yield return new WaitForEndOfFrame();
        }
        private IEnumerator IWaitForFixedUpdate()
        {
            yield return new WaitForFixedUpdate();
        }
        private IEnumerator IWaitUntil(Func<bool> predicate)
        {
            yield return new WaitUntil(predicate);
        }
        private IEnumerator IWaitWhile(Func<bool> predicate)
        {
            yield return new WaitWhile(predicate);
        }
        private IEnumerator ILoopForEveryFrame(float delayTime, Action callback, int loopTimes = -1)
        {
            yield return new WaitForSeconds(delayTime);
            // A count of zero or less means no limit in practice, as the loop is then bounded only
            // by int.MaxValue. With delayTime 0.5 and loopTimes 3, the callback runs after 0.5
            // seconds and then after each of the next two frame ends, and the task completes after
            // a third frame end.
            if (loopTimes <= 0)
            {
                loopTimes = int.MaxValue;
            }
            int loopNum = 0;
            while (loopNum < loopTimes)
            {
                ++loopNum;
                if (null != callback)
                {
                    callback();
                }
                yield return new WaitForEndOfFrame();
            }
        }
        private IEnumerator IDoLoopForSeconds(float delayTime, float interval, Action callback, int loopTimes = -1)
        {
            yield return new WaitForSeconds(delayTime);
            if (loopTimes <= 0)
            {
                loopTimes = int.MaxValue;
            }
            int loopNum = 0;
            while (loopNum < loopTimes)
            {
                ++loopNum;
                if (null != callback)
                {
                    callback();
                }
                // With delayTime 1, interval 0.5 and loopTimes 3, the callback runs at about 1,
                // 1.5 and 2 seconds, and the task completes after one more interval, near 2.5
                // seconds.
                yield return new WaitForSeconds(interval);
            }
        }
        #endregion

        #region 协程接口

        /// <summary>
        /// The callback is wrapped to run only on a true completion, so Stop, or destruction of
        /// bindObject, skips it. The returned task can be paused or stopped directly, and it is
        /// also held under its enumerator's hash code.
        /// </summary>
        public CoroutineTask WaitForSeconds(Action callBack, float time, object bindObject = null)
        {
            Action<bool> action = (b) =>
            {
                if (b)
                {
                    callBack();
                }
            };
            // autoStart is left at true, so the wait starts counting here, before AddTask
            // registers the task.
            CoroutineTask task = new CoroutineTask(IWaitForSeconds(time), action, bindObject);
            AddTask(task);
            return task;
        }

        public CoroutineTask WaitForEndOfFrame(Action callBack, object bindObject = null)
        {
            Action<bool> action = (b) =>
            {
                if (b)
                {
                    callBack();
                }
            };
            CoroutineTask task = new CoroutineTask(IWaitForEndOfFrame(), action, bindObject);
            AddTask(task);
            return task;
        }

        public CoroutineTask WaitForFixedUpdate(Action callBack, object bindObject = null)
        {
            Action<bool> action = (b) =>
            {
                if (b)
                {
                    callBack();
                }
            };
            CoroutineTask task = new CoroutineTask(IWaitForFixedUpdate(), action, bindObject);
            AddTask(task);
            return task;
        }

        /// <summary>
        /// Unity polls the predicate once per frame; WaitUntil resumes when it first returns true
        /// and WaitWhile when it first returns false.
        /// </summary>
        public CoroutineTask WaitUntil(Action callBack, Func<bool> predicate, object bindObject = null)
        {
            Action<bool> action = (b) =>
            {
                if (b)
                {
                    callBack();
                }
            };
            CoroutineTask task = new CoroutineTask(IWaitUntil(predicate), action, bindObject);
            AddTask(task);
            return task;
        }
        public CoroutineTask WaitWhile(Action callBack, Func<bool> predicate, object bindObject = null)
        {
            Action<bool> action = (b) =>
            {
                if (b)
                {
                    callBack();
                }
            };
            CoroutineTask task = new CoroutineTask(IWaitWhile(predicate), action, bindObject);
            AddTask(task);
            return task;
        }

        /// <summary>
        /// The loop callback runs inside the enumerator on each pass, and no completion callback is
        /// set; stopping the returned task ends the loop before its count is reached.
        /// </summary>
        public CoroutineTask DoLoopForEveryFrame(float delayTime, Action callback, int loopTime = -1, object bindObject = null)
        {
            CoroutineTask task = new CoroutineTask(ILoopForEveryFrame(delayTime, callback, loopTime), null, bindObject);
            AddTask(task);
            return task;
        }
        public CoroutineTask DoLoopForSeconds(float delayTime, float interval, Action callback, int loopTime = -1, object bindObject = null)
        {
            CoroutineTask task = new CoroutineTask(IDoLoopForSeconds(delayTime,interval, callback, loopTime), null, bindObject);
            AddTask(task);
            return task;
        }

        #endregion

    }
}
