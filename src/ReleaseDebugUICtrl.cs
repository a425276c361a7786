/*
 * At Start, shows every listed transform when isReleaseHide is true in debug builds, and the
 * reverse in release builds.
 */
using UnityEngine;
using System.Collections.Generic;
public class ReleaseDebugUICtrl : MonoBehaviour {

    public List<Transform> UIList = new List<Transform>();

    public bool isReleaseHide = true;

	void Start () 
    {
        bool show = Debug.isDebugBuild ? isReleaseHide : !isReleaseHide;

	    for (int i = 0; i < UIList.Count; i++)
	    {
	        UIList[i].gameObject.SetActive(show);
	    }
	}
}
