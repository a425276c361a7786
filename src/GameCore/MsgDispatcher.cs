/*
 * Static event hub keyed by GlobalEventType, where each key holds one multicast delegate.
 * SendMessage calls the handlers at once, on the caller's stack. SendMessageDelay queues the
 * message on a hidden DelayQueue object, created on first use and kept across scene loads. That
 * object's Update passes each queued message to SendMessage on a later frame. Handlers receive the
 * args array exactly as sent.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameCore
{
    public class MsgDispatcher
    {
        public delegate void EventHandler(object[] args);

        static Dictionary<GlobalEventType, EventHandler> sHandlers = new Dictionary<GlobalEventType, EventHandler>();
        static DelayQueue sDelayQueue;

        static public void AddEventListener(GlobalEventType type, EventHandler handler)
        {
            if (handler == null)
                return;
            EventHandler handlers;
            sHandlers.TryGetValue(type, out handlers);
            // A missing key leaves handlers null, and null + handler is just handler. Adding the
            // same handler twice makes it run twice per message.
            sHandlers[type] = handlers + handler;
        }

        static public void RemoveEventListener(GlobalEventType type, EventHandler handler)
        {
            // Delegate removal matches an equal delegate: the same target and method.
            EventHandler handlers;
            if (handler != null && sHandlers.TryGetValue(type, out handlers))
                sHandlers[type] = handlers - handler;
        }

        static public void SendMessage(GlobalEventType type, params object[] args)
        {
            EventHandler handlers;
            if (sHandlers.TryGetValue(type, out handlers) && handlers != null)
                handlers(args);
        }

        static public void SendMessageDelay(GlobalEventType type, params object[] args)
        {
            if (sDelayQueue == null)
            {
                GameObject go = new GameObject("#MsgDispatcher");
                go.hideFlags = HideFlags.HideAndDontSave;
                Object.DontDestroyOnLoad(go);
                sDelayQueue = go.AddComponent<DelayQueue>();
            }
            sDelayQueue.messages.Add((Time.frameCount, type, args));
        }

        // Delivers each delayed message in the Update of a frame later than the one it was sent in.
        class DelayQueue : MonoBehaviour
        {
            public List<(int frame, GlobalEventType type, object[] args)> messages = new List<(int, GlobalEventType, object[])>();

            void Update()
            {
                int now = Time.frameCount;
                // Due entries are copied out and removed before any is sent. A handler that calls
                // SendMessageDelay therefore adds to the list without disturbing this pass, and
                // its message waits for a later frame. A message sent in frame 5 goes out in the
                // first Update where frameCount is 6 or more.
                var due = messages.FindAll(m => m.frame < now);
                messages.RemoveAll(m => m.frame < now);
                foreach (var m in due)
                    MsgDispatcher.SendMessage(m.type, m.args);
            }
        }
    }
}
