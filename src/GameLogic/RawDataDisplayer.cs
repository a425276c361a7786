/*
 * Inspector debugging panel. Its buttons test 2D pathfinding between two editable points and walk
 * the player avatar to the end point. Read-only views show a raw data object and the sprite atlas
 * index as name=bundle lines. Another button rereads the sprite atlas file from the writable path,
 * the same file LoadingScript loads at startup.
 */
using System.Collections.Generic;
using Debugger;
using UnityEngine;
using Helpers;
using LuaInterface;
using NoUGUICanvas;
using TMPro;
using AdvancedInspector;
using UnityCommon;
using GameState;
using AStarPathFinder;
using AssetBundleBuilder;
using Common;

namespace GameLogic
{
    [AdvancedInspector]
    public class RawDataDisplayer : MonoBehaviour
    {
        [Inspect, Group("寻路测试"), Descriptor(Name = "起点")]
        public Vector3 srcPos;
        [Inspect, Group("寻路测试"), Descriptor(Name = "终点")]
        public Vector3 endPos;

        [Inspect, Group("寻路测试"), Descriptor(Name = "寻路")]
        public void TestFindPath()
        {
            Vector3 srcPos = PhysicsUtil.GetTerrainPosition(this.srcPos);
            Vector3 endPos = PhysicsUtil.GetTerrainPosition(this.endPos);
            // The path check gets only the x and z of the inspector fields.
            var has = MapHelper.HasPath2D(this.srcPos.x, this.srcPos.z, this.endPos.x, this.endPos.z);
            Debug.LogFormat("{0} to {1} is {2}", this.srcPos, this.endPos, has);
        }

        [Inspect, Group("寻路测试"), Descriptor(Name = "移动玩家")]
        public void TestMovePlayer()
        {
            // Does nothing without a player. The walk target is endPos projected onto the terrain
            // by PhysicsUtil.
            if (PlayerAvatarControl.HasPlayer)
            {
                Vector3 endPos = PhysicsUtil.GetTerrainPosition(this.endPos);
                PlayerAvatarControl.PlayerAvatar.CommandWalk(endPos);
            }
        }

        /// <summary>
        /// Hidden from the default inspector and shown read-only through RawDataDict; nothing here
        /// assigns it.
        /// </summary>
        [HideInInspector]
        public object mRawDataDict = null;
        [Inspect, Descriptor(Name = "文件数据内容")]
        public object RawDataDict
        {
            get { return mRawDataDict; }
        }

        /// <summary>
        /// NoToLua keeps these inspector fields out of the Lua bindings.
        /// </summary>
        [NoToLua]
        [Group("传送点功能"), Descriptor(Name = "测试传送点Start"), Inspect]
        public string TestS;

        [NoToLua]
        [Group("传送点功能"), Descriptor(Name = "测试传送点End"), Inspect]
        public string TestE;


        [Inspect, Descriptor(Name = "icon图集")]
        public List<string> SpriteData
        {
            get
            {
                // Rebuilt on every read. Each SpriteIndex value indexes Assetbundles, so key x
                // with value 2 yields "x=" plus Assetbundles[2]. Null data yields an empty list.
                SpriteData data = Singleton<SpriteConfig>.Instance().GetSpriteData();
                List<string> s = new List<string>();
                if (data != null)
                    foreach (var i in data.SpriteIndex)
                    {
                        s.Add(string.Format("{0}={1}", i.Key, data.Assetbundles[i.Value]));
                    }
                return s;
            }
        }

        [Inspect, Descriptor(Name = "加载icon图集")]
        private void LoadSpriteConfig()
        {
            Singleton<SpriteConfig>.Instance().ReadSpriteAtlas(GamePath.WritablePath, "config/lookup/spritealtas.bytes");
        }

        void Awake()
        {
        }
    }
}
