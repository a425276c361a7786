// Stands in for the Unity engine's Object: names, ids, Unity's null equality, Destroy, Instantiate and DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        DontSaveInBuild = 16, HideAndDontSave = 61
    }

    public class Object
    {
        static int lastId;
        int id = ++lastId;
        string m_Name = "";
        internal bool destroyed;

        public virtual string name { get => m_Name; set => m_Name = value; }
        public HideFlags hideFlags { get; set; }

        public override int GetHashCode() => id;
        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
                return false;
            return this == (Object)other;
        }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj))
                EngineLoop.destroys.Add((obj, Time.t + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            // Marks the root of whatever hierarchy holds the target; Unity instead warns when the
            // target is not a root object and leaves it unmarked.
            if (g != null)
                g.transform.root.gameObject.sceneName = SceneManagement.SceneManager.DontDestroy;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate(original, null, false);

        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            if (IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object o = (Object)original.MemberwiseClone();
                o.id = ++lastId;
                o.name = original.name + "(Clone)";
                return o;
            }
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(src, map);
            copy.name = src.name + "(Clone)";
            foreach (Object o in map.Values)
                if (o is Component c && !(c is Transform))
                    Remap(c, map);
            copy.transform.SetParent(parent, worldPositionStays);
            copy.SetActive(src.activeSelf);
            return map[original];
        }

        static GameObject Copy(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name, false);
            g.hideFlags = src.hideFlags;
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.CopyLocal(src.transform);
            foreach (Component c in src.comps)
                if (!(c is Transform))
                {
                    // MemberwiseClone copies every field, private and non-serialized ones
                    // included; Unity copies through serialization, so fields it does not
                    // serialize are not carried over.
                    Component k = (Component)c.MemberwiseClone();
                    k.id = ++lastId;
                    k.Attach(g);
                    map[c] = k;
                }
            foreach (Transform ch in src.transform.children)
            {
                GameObject cg = Copy(ch.gameObject, map);
                cg.transform.p = g.transform;
                g.transform.children.Add(cg.transform);
                cg.SetActive(ch.gameObject.activeSelf);
            }
            return g;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object n))
                        f.SetValue(c, n);
                    else if (v is IList list && (v is Array || v.GetType().IsGenericType))
                    {
                        IList copy = v is Array a ? (IList)a.Clone() : (IList)Activator.CreateInstance(v.GetType(), v);
                        for (int i = 0; i < copy.Count; i++)
                            if (copy[i] is Object e && map.TryGetValue(e, out Object m))
                                copy[i] = m;
                        f.SetValue(c, copy);
                    }
                }
        }
    }
}
