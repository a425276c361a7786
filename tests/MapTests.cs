/*
 * Builds small grid maps and scenes and checks MapHelper's answers against them: grid lookups,
 * moves along a direction that stop at walls, per-scene walkable cells, nav-mesh checks together
 * with the ground, render and camera settings read from JSON, teleport links, additive scene
 * loads, rectangle hit tests and the raw-data tools. GridMap.Instance and MapManager.Instance are
 * singletons, so each test loads the grid it needs after EngineLoop.Reset. LoadWalledGrid gives
 * the layout with the wall that several checks use.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using AStarPathFinder;
using Cameras;
using Colorful;
using Common;
using EasyCollider2D;
using GameLogic;
using GameState;
using Helpers;
using SceneMap;
using UnityCommon;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MapTests
{
    // 7 x 3 cells: area 1 west of a wall at x = 3, area 2 east of it; grounds 1 and 3.5 at (1, 1) and (5, 1).
    static void LoadWalledGrid()
    {
        GridMap.Instance.Load(7, 3);
        for (int x = 0; x < 7; x++)
            for (int z = 0; z < 3; z++)
                GridMap.Instance.SetCell(x, z, 0, x != 3, x < 3 ? 1 : x > 3 ? 2 : 0);
        GridMap.Instance.SetCell(1, 1, 1f, true, 1);
        GridMap.Instance.SetCell(5, 1, 3.5f, true, 2);
    }

    static void Near(Vector2 expected, Vector2 actual, float tolerance)
    {
        // Both components must lie within tolerance, and the message prints both vectors.
        Assert.True(Mathf.Abs(expected.x - actual.x) < tolerance && Mathf.Abs(expected.y - actual.y) < tolerance, expected + " vs " + actual);
    }

    [Fact]
    public void GridQueriesMovesAndSwitchesAnswerFromTheMap()
    {
        EngineLoop.Reset();
        LoadWalledGrid();

        Assert.True(MapHelper.CanMoveByGridMap(2.9f, -0.5f));
        // x 3.5 falls in the wall column, and 7.5 lies past the seven columns.
        Assert.False(MapHelper.CanMoveByGridMap(3.5f, 1));
        Assert.False(MapHelper.CanMoveByGridMap(7.5f, 1));
        Assert.Equal(1, MapHelper.GetAreaId(new Vector3(0.5f, 0, 2.5f)));
        Assert.Equal(2, MapHelper.GetAreaIDWithIndex(6, 0));
        // The index drops y and truncates x and z, so (5.7, 2.2) gives cell (5, 2).
        Assert.Equal(new Vector2(5, 2), MapHelper.GetIndexPosByPos(new Vector3(5.7f, 9, 2.2f)));
        Assert.True(MapHelper.CheckSameArea(new Vector3(0, 0, 0), new Vector3(2.5f, 0, 2.5f)));
        Assert.False(MapHelper.CheckSameArea(new Vector3(0, 0, 0), new Vector3(4.5f, 0, 0)));
        // The grounds at cells (1, 1) and (5, 1) are 1 and 3.5, a gap of 2.5, and the expected 0.5
        // is that gap less the last argument 2.
        Assert.Equal(0.5f, MapHelper.DifferHeight(1.5f, 1.5f, 5.5f, 1.5f, 2f), 4);

        Vector3 result;
        // Heading east from x 0.5 for 5 units meets the wall, so the move fails and stops just
        // short of x = 3.
        Assert.False(MapHelper.GridPathOnDirection(new Vector3(0.5f, 0, 1.5f), new Vector3(1, 0, 0), 5, out result));
        Assert.InRange(result.x, 2.9f, 2.99f);
        // Pulling from x 6.5 toward x 0.5 by 5 fails at the wall and leaves the point just east of
        // the wall column, which ends at x = 4.
        Assert.False(MapHelper.PushOrPullPosition(new Vector3(6.5f, 0, 0.5f), new Vector3(0.5f, 0, 0.5f), 5, false, out result));
        Assert.InRange(result.x, 4.01f, 4.1f);
        // With the flag true the point moves away from the target: 1.5 less a distance of 1 gives
        // x 0.5.
        Assert.True(MapHelper.PushOrPullPosition(new Vector3(1.5f, 0, 1.5f), new Vector3(2.5f, 7, 1.5f), 1, true, out result));
        Assert.Equal(0.5f, result.x, 3);

        // The one switch turns both the height map and the scene's awake state on and off.
        MapHelper.SetRealWorldActive(true);
        Assert.True(GridMap.Instance.UsingHeightMap && MapManager.Instance.SceneAwake);
        MapHelper.SetRealWorldActive(false);
        Assert.False(GridMap.Instance.UsingHeightMap || MapManager.Instance.SceneAwake);

        // Cell (2, 3) is walkable only in "Town", and (2.5, 3.9) truncates to that cell.
        Singleton<SceneGridConfig>.Instance().SetWalkable("Town", 2, 3);
        Assert.True(MapHelper.CanMove("Town", new Vector3(2.5f, 0, 3.9f)));
        Assert.False(MapHelper.CanMove("Field", new Vector3(2.5f, 0, 3.9f)));
        MapHelper.ClearSceneGridData();
        // ClearSceneGridData drops the per-scene walkable cells.
        Assert.False(MapHelper.CanMove("Town", new Vector3(2.5f, 0, 3.9f)));

        MapHelper.EnableMapCamera(true);
        MapHelper.ActiveEventTrigger(4);
        MapHelper.ActiveEventTrigger(5);
        MapHelper.DisactiveEventTrigger(4);
        MapHelper.ShowSelectiveObstacle(1, 2);
        MapHelper.HideSelectiveObstacle(1, 2);
        Assert.True(MapManager.Instance.MapCameraEnabled);
        // Trigger 4 was activated and then deactivated, so only 5 stays; the obstacle that was
        // shown is hidden again.
        Assert.Equal(new[] { 5 }, MapManager.Instance.ActiveTriggers);
        Assert.Empty(MapManager.Instance.ShownObstacles);
    }

    [Fact]
    public void NavMeshQueriesUseTheMeshAndTheGround()
    {
        EngineLoop.Reset();
        GridMap.Instance.Load(6, 6);
        // A 6 by 6 grid at ground 0, except cell (5, 5), which is raised to 5.
        GridMap.Instance.SetCell(5, 5, 5f, true, 1);

        // A point 1 above the ground fails while one 0.1 above passes, and the raised cell fails.
        Assert.False(MapHelper.CanMove(new Vector3(0, 1, 0)));
        Assert.True(MapHelper.CanMove(new Vector3(0, 0.1f, 0)));
        Assert.True(MapHelper.CanMove(1.5f, 1.5f));
        Assert.False(MapHelper.CanMove(5.5f, 5.5f));
        var point = new Vector3(2, 0.5f, 3);
        // Sampling snaps a near point down to the ground at y 0, and leaves a point that fails
        // unchanged.
        Assert.True(MapHelper.SampleCanMove(ref point));
        Assert.Equal(new Vector3(2, 0, 3), point);
        point = new Vector3(2, 3, 3);
        Assert.False(MapHelper.SampleCanMove(ref point));
        Assert.Equal(new Vector3(2, 3, 3), point);

        // The path is the straight 3-4-5 line, length 5; an unreachable end gives -1.
        Assert.Equal(5f, MapHelper.GetPathWithLength(new Vector3(0, 0, 0), new Vector3(3, 0, 4)), 4);
        Assert.Equal(-1f, MapHelper.GetPathWithLength(new Vector3(0, 0, 0), new Vector3(5.5f, 0, 5.5f)));
        Assert.True(MapHelper.HasPath2D(0, 0, 3, 4));
        Assert.False(MapHelper.HasPath2D(0, 0, 5.5f, 5.5f));

        var path = new NavMeshPathEx();
        // CornerIndex is set to 1 first so that the assert shows FindPath rewinds it to 0; the
        // corners are only the start and the end.
        path.CornerIndex = 1;
        Assert.True(MapHelper.FindPath(new Vector3(0, 0, 0), new Vector3(3, 0, 4), path));
        Assert.Equal(new[] { new Vector3(0, 0, 0), new Vector3(3, 0, 4) }, path.Corners);
        Assert.Equal(0, path.CornerIndex);
    }

    [Fact]
    public void RenderSettingsAndCameraEffectsComeFromJson()
    {
        EngineLoop.Reset();
        // Fog is preset to the opposite values so that each change from the JSON is visible.
        RenderSettings.fog = false;
        RenderSettings.fogMode = FogMode.Exponential;
        // Enum fields are given by name and colors as r, g, b, a objects, and an unknown key is
        // skipped without error.
        MapHelper.SetRenderSettings("{\"fogMode\":\"Linear\",\"fog\":true,\"fogColor\":{\"r\":1,\"g\":0,\"b\":0,\"a\":1},\"noSuchKey\":3}");
        Assert.Equal(FogMode.Linear, RenderSettings.fogMode);
        Assert.True(RenderSettings.fog);
        Assert.Equal(new[] { 1f, 0f, 0f, 1f }, new[] { RenderSettings.fogColor.r, RenderSettings.fogColor.g, RenderSettings.fogColor.b, RenderSettings.fogColor.a });
        // An enum name that does not exist throws ArgumentException.
        Assert.Throws<System.ArgumentException>(() => MapHelper.SetRenderSettings("{\"fogMode\":\"Sideways\"}"));

        var effect = MapCamera.Instance.ChildCamera.AddComponent<BrightnessContrastGamma>();
        var other = MapCamera.Instance.ChildCamera.AddComponent<BrightnessContrastGamma>();
        // While hasError is set, the effect stays disabled and its fields untouched; once it is
        // cleared, the same call enables it and copies Brightness and Contrast from the JSON.
        effect.enabled = false;
        effect.hasError = true;
        const string json = "{\"Brightness\":0.5,\"Contrast\":2}";
        MapHelper.SetCameraShaderComponent("Colorful.BrightnessContrastGamma", json);
        Assert.False(effect.enabled);
        Assert.Equal(0f, effect.Brightness);
        effect.hasError = false;
        MapHelper.SetCameraShaderComponent("Colorful.BrightnessContrastGamma", json);
        Assert.True(effect.enabled);
        Assert.Equal(0.5f, effect.Brightness);
        Assert.Equal(2f, effect.Contrast);
        MapHelper.DisableCameraBaseEffect();
        // DisableCameraBaseEffect turns off both effects, including the one that was never
        // configured.
        Assert.False(effect.enabled || other.enabled);

        // The config is kept in SceneModel under id 3 and, with the last argument true, handed to
        // the map camera, whose child then sits 12 back along local z, the configured distance.
        MapHelper.SetMapCameraConfig(3, "{\"id\":3,\"distance\":12,\"pitch\":30,\"yaw\":0}", true);
        var stored = Singleton<SceneModel>.Instance().cameraConfig.Data[3];
        Assert.Equal(12f, stored.distance);
        Assert.Same(stored, MapCamera.Instance.Stored);
        Assert.Equal(new Vector3(0, 0, -12), MapCamera.Instance.ChildCamera.transform.localPosition);
    }

    [Fact]
    public void TeleportsAndAdditiveScenes()
    {
        EngineLoop.Reset();
        var teleports = Singleton<TeleportModel>.Instance();
        teleports.InitData();
        // Ids 1 and 3 both join 10 to 20 and come back in the order added; nothing is found for 20
        // to 10, so the order of the two map ids matters.
        teleports.AddLink(1, 10, 20);
        teleports.AddLink(2, 10, 30);
        teleports.AddLink(3, 10, 20);
        Assert.Equal(new[] { 1, 3 }, MapHelper.FindTeleport(10, 20, 5, 5));
        Assert.Empty(MapHelper.FindTeleport(20, 10, 5, 5));

        // The registered builder makes the scene's root; the additive load keeps the object
        // created before it, and unloading removes only the scene's own objects.
        SceneManager.RegisterScene("Town", () => new GameObject("TownRoot"));
        new GameObject("Kept");
        MapHelper.LoadScenceAndAddtion("town.ab", "Town", true);
        EngineLoop.RunFrame();
        Assert.True(SceneManager.GetSceneByName("Town").isLoaded);
        Assert.True(GameObject.Find("TownRoot") != null && GameObject.Find("Kept") != null);
        MapHelper.UnLoadScene("Town");
        EngineLoop.RunFrame();
        Assert.False(SceneManager.GetSceneByName("Town").isLoaded);
        Assert.True(GameObject.Find("TownRoot") == null && GameObject.Find("Kept") != null);
    }

    [Fact]
    public void RectangleGeometryAtZeroAndNinetyDegrees()
    {
        EngineLoop.Reset();
        var rect = new Rectangle();
        rect.Setup(new Vector3(10, 0, 4), new Vector2(1, 0), 2, 6, 0);
        Assert.Equal(2f, rect.Width);
        Assert.Equal(6f, rect.Height);
        float dst = -1;
        // At angle 0, point a lies 1 across and 2 along from center (10, 4), inside the half sizes
        // 1 and 3, and dst is its center distance √(1 + 4) = √5; b lies 2.5 across, past the half
        // width 1.
        Vector3 a = new Vector3(11, 0, 6), b = new Vector3(12.5f, 0, 3), corner = new Vector3(15, 0, 11);
        Assert.True(rect.Intersect(a, ref dst));
        Assert.Equal(Mathf.Sqrt(5), dst, 4);
        Assert.False(rect.Intersect(b, ref dst));
        Assert.True(rect.IntersectCircle(corner, 5.1f, ref dst));
        Assert.Equal(5f, dst, 4);
        Assert.False(rect.IntersectCircle(corner, 4.9f, ref dst));

        // Turned by 90 degrees the axes swap: b (2.5 along, 1 across) is now inside and a is not,
        // and Right and Forward become (0, -1) and (1, 0).
        rect.Setup(new Vector3(10, 0, 4), new Vector2(1, 0), 2, 6, 90);
        Assert.False(rect.Intersect(a, ref dst));
        Assert.True(rect.Intersect(b, ref dst));
        Assert.False(rect.IntersectCircle(corner, 5.1f, ref dst));
        Assert.True(rect.IntersectCircle(new Vector3(17, 0, -1), 5.1f, ref dst));
        Near(new Vector2(0, -1), rect.Right(), 1e-4f);
        Near(new Vector2(1, 0), rect.Forward(), 1e-4f);
        var turned = new Rectangle();
        turned.Setup(new Vector3(10, 0, 4), new Vector2(1, 0), 2, 6, 30);
        Vector2 right = turned.Right(), forward = turned.Forward();
        // At 30 degrees Right and Forward stay perpendicular, so their dot product is 0.
        Assert.Equal(0f, right.x * forward.x + right.y * forward.y, 4);

        Vector2 flat = Vector2.zero, tilted = Vector2.zero;
        // With angle 0 the line through (1, 2) is horizontal, so (5, 7) projects to (5, 2); a tiny
        // angle moves the result by under 0.01.
        Rectangle.GetProjectivePoint(new Vector2(1, 2), 0, new Vector2(5, 7), ref flat);
        Rectangle.GetProjectivePoint(new Vector2(1, 2), 0.001f, new Vector2(5, 7), ref tilted);
        Near(new Vector2(5, 2), flat, 1e-4f);
        Near(flat, tilted, 0.01f);

        // The rectangle's center falls in cell (10, 4), whose ground is 2, and all four edges are
        // drawn at 2.5, half a unit above it.
        GridMap.Instance.Load(11, 5);
        GridMap.Instance.SetCell(10, 4, 2f, true, 1);
        DLLLoader.Initialize();
        rect.DrawGizmos();
        Assert.Equal(4, Gizmos.Lines.Count);
        Assert.All(Gizmos.Lines, l => Assert.True(l.from.y == 2.5f && l.to.y == 2.5f));
    }

    [Fact]
    public void RawDataDisplayerToolsUseTheMapAndTheInstalledLookup()
    {
        EngineLoop.Reset();
        // A random folder under the temp path serves as persistentDataPath, so the unzipped config
        // starts fresh.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        byte[] zip = File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "config.zip"));
        ResourceHelper.Unzip("config.zip", zip, GamePath.WritablePath, null, code => Assert.Equal(0, code));
        // One more pair than any earlier read of the lookup, so the list shows this read.
        File.AppendAllText(Path.Combine(GamePath.WritablePath, "config/lookup/spritealtas.bytes"), "\nicon_map=ui/icons_map.ab\n");
        var tools = new GameObject("Tools").AddComponent<RawDataDisplayer>();
        // LoadSpriteConfig is private, so it is invoked by reflection; SpriteData keeps the
        // lookup's pairs in file order, with the appended pair last.
        typeof(RawDataDisplayer).GetMethod("LoadSpriteConfig", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tools, null);
        Assert.Equal(new[] { "icon_gold=ui/icons_common.ab", "icon_gem=ui/icons_common.ab", "icon_hero=ui/icons_hero.ab", "icon_map=ui/icons_map.ab" }, tools.SpriteData);

        // Same raised-cell grid as the nav-mesh checks: the path to (3, 0, 4) exists and the one
        // to the raised cell does not, and TestFindPath logs each outcome ending in True or False.
        GridMap.Instance.Load(6, 6);
        GridMap.Instance.SetCell(5, 5, 5f, true, 1);
        var logs = new List<string>();
        Application.LogCallback onLog = (condition, stackTrace, type) => logs.Add(condition);
        Application.logMessageReceived += onLog;
        tools.endPos = new Vector3(3, 0, 4);
        tools.TestFindPath();
        tools.endPos = new Vector3(5.5f, 0, 5.5f);
        tools.TestFindPath();
        // The handler is removed before the asserts so that a failure does not leave it attached.
        Application.logMessageReceived -= onLog;
        Assert.EndsWith(" is True", logs[0]);
        Assert.EndsWith(" is False", logs[1]);

        // Without a player HasPlayer stays false; with one, WalkTarget is endPos lifted to the
        // ground of cell (5, 5), height 5.
        tools.TestMovePlayer();
        Assert.False(PlayerAvatarControl.HasPlayer);
        var player = new GameObject("Player").AddComponent<PlayerAvatar>();
        tools.TestMovePlayer();
        Assert.Equal(new Vector3(5.5f, 5, 5.5f), player.WalkTarget);
    }
}
