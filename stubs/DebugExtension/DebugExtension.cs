// Stand-in for the DebugExtension drawing helpers: fans and circles drawn as Gizmos lines.
using UnityEngine;

static public class DebugExtension
{
    const int Segments = 16;

    static Vector3 Point(Vector3 position, Vector3 forward, float degrees, float radius)
    {
        return position + Quaternion.Euler(0, degrees, 0) * forward.normalized * radius;
    }

    /// <summary>
    /// An arc of angle degrees centred on forward, on the ground plane.
    /// </summary>
    static void DrawArc(Vector3 position, Vector3 forward, float angle, float radius)
    {
        for (int i = 0; i < Segments; i++)
        {
            Gizmos.DrawLine(Point(position, forward, angle * ((float)i / Segments - 0.5f), radius),
                            Point(position, forward, angle * ((float)(i + 1) / Segments - 0.5f), radius));
        }
    }

    static public void DrawFan(Vector3 position, Vector3 forward, float angle, float radius, Color color)
    {
        Gizmos.color = color;
        DrawArc(position, forward, angle, radius);
        Gizmos.DrawLine(position, Point(position, forward, -angle * 0.5f, radius));
        Gizmos.DrawLine(position, Point(position, forward, angle * 0.5f, radius));
    }

    static public void DebugFan(Vector3 position, Vector3 forward, float angle, float radius, Color color)
    {
        // This draws with Gizmos, as DrawFan does, unlike the library's Debug-prefixed helpers,
        // which draw with Debug.DrawLine.
        DrawFan(position, forward, angle, radius, color);
    }

    static public void DrawCircle(Vector3 position, float radius, Color color)
    {
        Gizmos.color = color;
        DrawArc(position, new Vector3(0, 0, 1), 360, radius);
    }
}
