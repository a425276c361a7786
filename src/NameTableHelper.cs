/*
 * On Awake each instance adds its GameObject to the static RawDict under its name; for duplicate
 * names the first registered object is kept.
 */
using System.Collections.Generic;
using UnityEngine;

public class NameTableHelper : MonoBehaviour {
    void Awake()
    {
        if (!RawDict.ContainsKey(gameObject.name))
            RawDict.Add(gameObject.name, gameObject);
    }

    public static void Clear()
    {
        RawDict.Clear();
    }

    [HideInInspector]
    public static Dictionary<string, GameObject> RawDict = new Dictionary<string, GameObject>();
}
