/*
 * Declares GUIRoot, an empty serializable MonoBehaviour with no fields or behavior.
 */
using System;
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
using Loaders;

[Serializable]
public class GUIRoot:MonoBehaviour{

}
