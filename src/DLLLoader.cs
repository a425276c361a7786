/*
 * Points the EasyCollider2D utility hooks at this game's ground-height query and debug drawing
 * routines. Initialize assigns every hook before it calls DoneInitialize.
 */
using UnityEngine;
using EasyCollider2D;
using AStarPathFinder;

static public class DLLLoader
{
    static public void EasyCollider2D_Initialize() {
        // The delegate binds to whichever GridMap.Instance exists at this call, so a later
        // replacement instance is not seen.
        EasyCollider2DUtils.s_GetHeight = new EasyCollider2DUtils.GetHeightDelegate(GridMap.Instance.DetectGround);
        EasyCollider2DUtils.s_DrawFan = new EasyCollider2DUtils.DrawFanDelegate(DebugExtension.DrawFan);
        EasyCollider2DUtils.s_DebugFan = new EasyCollider2DUtils.DebugFanDelegate(DebugExtension.DebugFan);
        EasyCollider2DUtils.s_DrawCircle = new EasyCollider2DUtils.DrawCircleDelegate(DebugExtension.DrawCircle);
    }


    public static void Initialize() {
        EasyCollider2D_Initialize();
        EasyCollider2DUtils.DoneInitialize();
    }
}
