using UnityEngine;

namespace EasyCollider2D
{
    /// <summary>
    /// Ground height and debug drawing used by the colliders, bound by DLLLoader.
    /// </summary>
    static public class EasyCollider2DUtils
    {
        public delegate bool GetHeightDelegate(float x, float z, ref float height);
        public delegate void DrawFanDelegate(Vector3 position, Vector3 forward, float angle, float radius, Color color);
        public delegate void DebugFanDelegate(Vector3 position, Vector3 forward, float angle, float radius, Color color);
        public delegate void DrawCircleDelegate(Vector3 position, float radius, Color color);

        static public GetHeightDelegate s_GetHeight;
        static public DrawFanDelegate s_DrawFan;
        static public DebugFanDelegate s_DebugFan;
        static public DrawCircleDelegate s_DrawCircle;

        static bool sInitialized;

        /// <summary>
        /// Initialized only when every delegate has been bound.
        /// </summary>
        static public void DoneInitialize()
        {
            sInitialized = s_GetHeight != null && s_DrawFan != null && s_DebugFan != null && s_DrawCircle != null;
        }
    }
}
