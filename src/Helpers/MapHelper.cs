/*
 * Static gateway from game code to navigation and scene services: NavMesh sampling and path
 * queries, the A* grid map and its areas, scene loading, map camera settings, obstacles and event
 * triggers. Many methods only forward to a singleton, and several first snap an x/z point to the
 * terrain height. HasPath stores its result in one shared NavMeshPath, which GetPathWithLength
 * reads right after calling it. Two methods apply JSON values by reflection, one to static
 * RenderSettings properties and one to a component on the map camera's child camera.
 */
using UnityEngine;

namespace Helpers
{
    public static class MapHelper
    {
        /// <summary>
        /// Target is pos + forward * length, so forward is not normalized here and its magnitude
        /// scales the distance; callers such as PushOrPullPosition pass a unit vector. The
        /// connection test and the result point come from PhysicsUtil.
        /// </summary>
        public static bool GridPathOnDirection(Vector3 pos, Vector3 forward, float length, out Vector3 result)
        {
            Vector3 target = pos + forward * length;
            return Common.PhysicsUtil.IsTwoPointConnected(pos, target, out result, 0.02f, 0.05f);
        }

        /// <summary>
        /// Area mask -1 accepts every NavMesh area; the point counts as walkable if any NavMesh
        /// lies within maxDistance of it.
        /// </summary>
        public static bool CanMove(Vector3 vec3, float maxDistance = .25f)
        {
            UnityEngine.AI.NavMeshHit hit;
            return UnityEngine.AI.NavMesh.SamplePosition(vec3, out hit, maxDistance, -1);
        }

        /// <summary>
        /// Asks the per-scene grid configuration rather than the NavMesh, so it works by scene name
        /// and not by the loaded mesh.
        /// </summary>
        public static bool CanMove(string sceneName, UnityEngine.Vector3 vec3)
        {
            return UnityCommon.Singleton<AStarPathFinder.SceneGridConfig>.Instance().CanMove(sceneName, vec3);
        }

        public static void ClearSceneGridData()
        {
            UnityCommon.Singleton<AStarPathFinder.SceneGridConfig>.Instance().Clear();
        }

        /// <summary>
        /// Builds the point at y = 0 and snaps it to the terrain before sampling, so callers only
        /// supply x and z.
        /// </summary>
        public static bool CanMove(float x, float z, float maxDistance = .25f)
        {
            UnityEngine.AI.NavMeshHit hit;
            UnityEngine.Vector3 vec3 = new UnityEngine.Vector3(x, 0, z);
            vec3 = Common.PhysicsUtil.GetTerrainPosition(vec3);
            return UnityEngine.AI.NavMesh.SamplePosition(vec3, out hit, maxDistance, -1);
        }

        /// <summary>
        /// The casts truncate toward zero, so 3.9 becomes index 3 and -0.5 becomes 0. The node
        /// height is discarded; only whether GetNodeHeight succeeds is returned.
        /// </summary>
        public static bool CanMoveByGridMap(float x, float z)
        {
            var gridMap = AStarPathFinder.GridMap.Instance;
            float height;
            return gridMap.GetNodeHeight((int)x, (int)z, out height);
        }

        public static int GetAreaId(Vector3 vec3)
        {
            return AStarPathFinder.GridMap.Instance.GetAstarGridArea(vec3);
        }

        public static int GetAreaIDWithIndex(int x, int z)
        {
            return AStarPathFinder.GridMap.Instance.GetAStarGridArea(x, z);
        }

        /// <summary>
        /// The returned Vector2 holds the x index in x and the z index in y.
        /// </summary>
        public static Vector2 GetIndexPosByPos(Vector3 pos)
        {
            int x, z;
            AStarPathFinder.GridMap.Instance.transVector3ToIndex(pos, out x, out z);
            return new Vector2(x, z);
        }

        /// <summary>
        /// On success vec3 is moved onto the nearest NavMesh point; on failure it is left
        /// unchanged. The default radius of 1.0 is wider than CanMove's 0.25.
        /// </summary>
        public static bool SampleCanMove(ref UnityEngine.Vector3 vec3, float maxDistance = 1.0f)
        {
            UnityEngine.AI.NavMeshHit hit;
            bool b = UnityEngine.AI.NavMesh.SamplePosition(vec3, out hit, maxDistance, -1);
            if (b)
            {
                vec3 = hit.position;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// With away set the direction points from dst to src, moving src away from dst; otherwise
        /// it points toward dst. Zeroing y keeps the move horizontal. Example: src (0,0,0), dst
        /// (3,5,4), away false, length 2 gives direction (3,0,4), normalized (0.6,0,0.8), target
        /// (1.2,0,1.6). If src and dst share x and z the direction is zero and the target is src
        /// itself.
        /// </summary>
        public static bool PushOrPullPosition(Vector3 src, Vector3 dst, float length, bool away, out Vector3 result)
        {
            Vector3 direction = Vector3.zero;
            if (away)
            {
                direction = src - dst;
            }
            else
            {
                direction = dst - src;
            }
            direction.y = 0f;

            return GridPathOnDirection(src, direction.normalized, length, out result);
        }

        /// <summary>
        /// Shared path buffer that every HasPath call overwrites; GetPathWithLength reads its
        /// corners straight after HasPath, so no other path query may run between them.
        /// </summary>
        static UnityEngine.AI.NavMeshPath sNavMeshPathForTest = new UnityEngine.AI.NavMeshPath();

        /// <summary>
        /// Requires both that CalculatePath succeeds and that the path is complete; partial and
        /// invalid paths count as no path.
        /// </summary>
        public static bool HasPath(Vector3 startPosition, Vector3 endPosition)
        {
            bool b = UnityEngine.AI.NavMesh.CalculatePath(startPosition, endPosition, -1, sNavMeshPathForTest);
            bool b1 = sNavMeshPathForTest.status != UnityEngine.AI.NavMeshPathStatus.PathPartial && sNavMeshPathForTest.status != UnityEngine.AI.NavMeshPathStatus.PathInvalid;
            return b && b1;
        }


        public static bool HasPath2D(float sx, float sz, float tx, float tz)
        {
            UnityEngine.Vector3 src = new UnityEngine.Vector3(sx, 0, sz);
            UnityEngine.Vector3 dst = new UnityEngine.Vector3(tx, 0, tz);

            src = Common.PhysicsUtil.GetTerrainPosition(src);
            dst = Common.PhysicsUtil.GetTerrainPosition(dst);

            return HasPath(src, dst);
        }

        /// <summary>
        /// Returns the horizontal length of the NavMesh path, summing x/z distances from the start
        /// through each corner and ignoring height, or -1 when HasPath finds no complete path.
        /// Example: start (0,?,0) with corners (0,0,0) and (3,0,4) gives 0 + 5 = 5.
        /// </summary>
        static public float GetPathWithLength(Vector3 startPosition, Vector3 endPosition)
        {
            startPosition = Common.PhysicsUtil.GetTerrainPosition(startPosition);
            endPosition = Common.PhysicsUtil.GetTerrainPosition(endPosition);

            var b = HasPath(startPosition, endPosition);
            if (b)
            {
                var corners = sNavMeshPathForTest.corners;
                float length = 0;
                float lastX = startPosition.x;
                float lastZ = startPosition.z;
                foreach (var item in corners)
                {
                    float dx = item.x - lastX;
                    float dz = item.z - lastZ;
                    length += Mathf.Sqrt(dx * dx + dz * dz);
                    lastX = item.x;
                    lastZ = item.z;
                }
                return length;
            }
            return -1;
        }

        static public bool CheckSameArea(Vector3 startPosition, Vector3 endPosition)
        {
            var gridMap = AStarPathFinder.GridMap.Instance;
            return gridMap.CheckSameArea(startPosition, endPosition);
        }

        /// <summary>
        /// Writes into the wrapper's Path and then calls its ResetPath. Unlike HasPath, the path
        /// status is not checked, so a partial path still returns true when CalculatePath succeeds.
        /// </summary>
        public static bool FindPath(Vector3 src, Vector3 target, AStarPathFinder.NavMeshPathEx path)
        {
            bool b = UnityEngine.AI.NavMesh.CalculatePath(src, target, -1, path.Path);
            path.ResetPath();
            return b;
        }

        /// <summary>
        /// The scene is loaded additively on top of the scenes already loaded; active is passed
        /// through to the loader.
        /// </summary>
        public static void LoadScenceAndAddtion(string assetBundleName, string scenename, bool active)
        {            
            UnityCommon.SharedSingletonBehaviour<SceneMap.SceneLoader>.Instance.LoadScene(assetBundleName, scenename, active, UnityEngine.SceneManagement.LoadSceneMode.Additive, "e");
        }

        public static void UnLoadScene(string sceneName)
        {
            UnityCommon.SharedSingletonBehaviour<SceneMap.SceneLoader>.Instance.UnLoadScene(sceneName);
        }
        public static void UsingHeightMap(bool flag)
        {
            AStarPathFinder.GridMap.Instance.UsingHeightMap = flag;
        }

        /// <summary>
        /// Besides toggling the height map flag like UsingHeightMap, wakes the map scenes when flag
        /// is true and puts them to sleep when it is false.
        /// </summary>
        public static void SetRealWorldActive(bool flag)
        {
            AStarPathFinder.GridMap.Instance.UsingHeightMap = flag;
            if (flag)
            {
                SceneMap.MapManager.Instance.SetSceneAwake(true);
            }
            else
            {
                SceneMap.MapManager.Instance.SetSceneSleep(true);
            }
        }

        public static void EnableMapCamera(bool value)
        {
            SceneMap.MapManager.Instance.EnableMapCamera(value);
        }

        public static void ActiveEventTrigger(int id)
        {
            SceneMap.MapManager.Instance.ActiveEventTrigger(id);
        }

        public static void DisactiveEventTrigger(int id)
        {
            SceneMap.MapManager.Instance.DisactiveEventTrigger(id);
        }

        public static void InitTeleports(int sceneid)
        {
            SceneMap.MapManager.Instance.InitTeleports(sceneid);
        }

        public static int[] FindTeleport(int currentSceneID, int targetSceneID, int targetX, int targetY)
        {
            var model = UnityCommon.Singleton<AStarPathFinder.TeleportModel>.Instance();
            return model.FindTeleport(currentSceneID, targetSceneID, targetX, targetY);
        }

        /// <summary>
        /// Both ground heights start at 0 and are filled by DetectGround. The result is the
        /// absolute height difference minus the threshold, so a positive value means the gap
        /// exceeds it: heights 2.0 and 5.5 with height 3 give 0.5.
        /// </summary>
        public static float DifferHeight(float x0, float y0, float x1, float y1, float height)
        {
            float originHeigh = 0f, heigh = 0f;
            AStarPathFinder.GridMap.Instance.DetectGround(x0, y0, ref originHeigh);
            AStarPathFinder.GridMap.Instance.DetectGround(x1, y1, ref heigh);

            return Mathf.Abs(originHeigh - heigh) - height;          
        }

        public static void ShowSelectiveObstacle(int type, int value)
        {
            SceneMap.MapManager.Instance.ShowSelectiveObstacle(type, value);
        }

        public static void HideSelectiveObstacle(int type, int value)
        {
            SceneMap.MapManager.Instance.HideSelectiveObstacle(type, value);
        }

        /// <summary>
        /// With non-empty JSON the parsed camera_config replaces the SceneModel entry for cameraid;
        /// the camera parameters are applied in either case, so empty JSON reapplies the stored
        /// config. The int is cast to a DOTween Ease value.
        /// </summary>
        public static void SetMapCameraConfig(int cameraid, string jsonData, bool storeValue, float TweenDistanceSpeed = 0.0f, int TweenDistanceEaseFunc = 0)
        {
            if (!string.IsNullOrEmpty(jsonData))
            {
                var cameraParams = Newtonsoft.Json.JsonConvert.DeserializeObject<ConfigData.camera_config>(jsonData);
                var model = UnityCommon.Singleton<GameState.SceneModel>.Instance();
                model.cameraConfig.Data[cameraid] = cameraParams;
            }

            Cameras.MapCamera.Instance.SetMapCameraParams(cameraid
                                                                   , storeValue
                                                                   , TweenDistanceSpeed
                                                                   , (DG.Tweening.Ease)TweenDistanceEaseFunc
                                                                   );
        }

        /// <summary>
        /// Each JSON key is matched to a public static writable property of RenderSettings; keys
        /// with no match are skipped. Enum values are read as strings and parsed by name, so
        /// {"fogMode": "Linear"} sets FogMode.Linear, while other values such as {"fog": true}
        /// convert directly to the property type.
        /// </summary>
        public static void SetRenderSettings(string jsonData)
        {
            var jsonObject = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jsonData);
            var objType = typeof(RenderSettings);
            foreach (var item in jsonObject)
            {
                var propertyInfo = objType.GetProperty(item.Key                                           
                                                                                    , System.Reflection.BindingFlags.Static
                                                                                    | System.Reflection.BindingFlags.Public);
                if (propertyInfo != null && propertyInfo.CanWrite == true)
                {
                    if (propertyInfo.PropertyType.IsEnum == true)
                    {
                        Newtonsoft.Json.Linq.JToken token = item.Value;
                        string enumStr = token.ToObject<string>();
                        var enumObj = System.Enum.Parse(propertyInfo.PropertyType, enumStr);
                        propertyInfo.SetValue(null, enumObj, null);
                    }
                    else
                    {
                        Newtonsoft.Json.Linq.JToken token = item.Value;
                        var toObj = token.ToObject(propertyInfo.PropertyType);
                        propertyInfo.SetValue(null, toObj, null);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when the type cannot be resolved, is not a MonoBehaviour, is not on the
        /// child camera or does not implement IBehaviorErrorGuard, or when the component reports an
        /// error. The JSON is parsed before these checks and must be an object. The component is
        /// enabled before any values are written.
        /// </summary>
        public static void SetCameraShaderComponent(string typeName, string jsonData)
        {
            var jsonObject = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(jsonData);

            var objType = System.Type.GetType(typeName);
            if (objType == null || objType.IsSubclassOf(typeof(MonoBehaviour)) == false)
                return;

            var component = Cameras.MapCamera.Instance.ChildCamera.GetComponent(objType)
                                                                                        as UnityCommon.IBehaviorErrorGuard;
            if (component == null || component.hasError == true)
                return;
            component.enabled = true;
            //属性更新
            foreach (var item in jsonObject)
            {
                // GetProperty without binding flags finds public instance or static properties;
                // keys with no writable match fall through to the field pass below.
                var propertyInfo = objType.GetProperty(item.Key);
                if (propertyInfo != null && propertyInfo.CanWrite == true)
                {
                    if (propertyInfo.PropertyType.IsEnum == true)
                    {
                        Newtonsoft.Json.Linq.JToken token = item.Value;
                        string enumStr = token.ToObject<string>();
                        var enumObj = System.Enum.Parse(propertyInfo.PropertyType, enumStr);
                        propertyInfo.SetValue(component, enumObj, null);
                    }
                    else
                    {
                        Newtonsoft.Json.Linq.JToken token = item.Value;
                        var toObj = token.ToObject(propertyInfo.PropertyType);
                        propertyInfo.SetValue(component, toObj, null);
                    }
                }
            }

            //成员变量更新
            foreach (var item in jsonObject)
            {
                // Second pass over the same keys for public fields, using the same enum-by-name
                // rule as the property pass.
                var field = objType.GetField(item.Key);
                if (field != null)
                {
                    if (field.FieldType.IsEnum == true)
                    {
                        Newtonsoft.Json.Linq.JToken token = item.Value;
                        string enumStr = token.ToObject<string>();
                        var enumObj = System.Enum.Parse(field.FieldType, enumStr);
                        field.SetValue(component, enumObj);
                    }
                    else
                    {
                        Newtonsoft.Json.Linq.JToken token = item.Value;
                        var toObj = token.ToObject(field.FieldType);
                        field.SetValue(component, toObj);
                    }
                }
            }
        }

        /// <summary>
        /// GetComponents also returns subclasses, so every effect derived from BaseEffect on the
        /// child camera is disabled.
        /// </summary>
        public static void DisableCameraBaseEffect()
        {
            var effectArray = Cameras.MapCamera.Instance.ChildCamera.GetComponents<Colorful.BaseEffect>();
            for (int i = 0; i < effectArray.Length; ++i)
            {
                effectArray[i].enabled = false;
            }
        }
    }
}
