/*
 * Models a rotated rectangle in the x-z plane for simple hit tests. Setup takes the x and z of a
 * world position as the center, along with an offset, a size and an angle in degrees, and stores
 * the edges as absolute coordinates around center plus offset. Intersect and IntersectCircle move
 * a world point into the rectangle's frame through PointToRectangleSpace, compare it with those
 * edges and write a distance through dst only on a hit. DrawGizmos draws the outline in the scene
 * view.
 */
using UnityEngine;

namespace EasyCollider2D
{
    public class Rectangle
    {
        /// <summary>
        /// Angle in radians; the Angle property converts to and from degrees.
        /// </summary>
        private float rad;
        /// <summary>
        /// Edges are absolute coordinates before rotation, set only by Setup and the Width and
        /// Height setters, so changing Center or Offset afterwards leaves them where they were.
        /// </summary>
        private float left;
        private float right;
        private float bottom;
        private float top;
        private Vector2 center;
        private Vector2 offset;

        [AdvancedInspector.Inspect]
        public Vector2 Center
        {
            get
            {
                return center;
            }
            set
            {
                center = value;
            }
        }

        [AdvancedInspector.Inspect]
        public Vector2 Offset
        {
            get
            {
                return offset;
            }
            set
            {
                offset = value;
            }
        }

        [AdvancedInspector.Inspect]
        public float Angle
        {
            get
            {
                return rad * Mathf.Rad2Deg;
            }
            set
            {
                rad = Mathf.Deg2Rad * (value);
            }
        }

        [AdvancedInspector.Inspect]
        public float Width
        {
            get
            {
                return right - left;
            }

            // Recenters the edges on center plus offset: with center.x 3, offset.x 1 and value 4,
            // left becomes 2 and right 6.
            set
            {
                float x = center.x + offset.x;
                float dis = value * 0.5f;
                left = x - dis;
                right = x + dis;
            }
        }

        [AdvancedInspector.Inspect]
        public float Height
        {
            get
            {
                return top - bottom;
            }

            set
            {
                float y = center.y + offset.y;
                float dis = value * 0.5f;
                bottom = y - dis;
                top = y + dis;
            }
        }

        /// <summary>
        /// The unit x axis rotated by the negated angle, e.g. at 90 degrees this gives (0, -1).
        /// </summary>
        public Vector2 Right()
        {
            float cos = Mathf.Cos(-rad);
            float sin = Mathf.Sin(-rad);
            return new Vector2(cos * 1 - sin * 0, sin * 1 + cos * 0);
        }

        /// <summary>
        /// ct is a world position whose x and z become the center; of is added on top only for the
        /// bounds. For example, ct (10, 0, 4), of (1, 0), width 2 and height 6 give left 10, right
        /// 12, bottom 1, top 7.
        /// </summary>
        public void Setup(Vector3 ct, Vector2 of, float width, float height, float angle)
        {
            float hHeight = height * 0.5f;
            float hWidth = width * 0.5f;
            float centerX = ct.x + of.x;
            float centerY = ct.z + of.y;
            center.x = ct.x;
            center.y = ct.z;
            offset = of;
            Angle = angle;
            left = centerX - hWidth;
            right = centerX + hWidth;
            top = centerY + hHeight;
            bottom = centerY - hHeight;
        }

        /// <summary>
        /// Rotates (px, py) by the positive angle and adds center; at 90 degrees, (1, 0) with
        /// center (5, 5) becomes (5, 6).
        /// </summary>
        public void PointToRectangleSpace(float px, float py, out float tx, out float ty)
        {
            float cos = Mathf.Cos(rad);
            float sin = Mathf.Sin(rad);
            tx = (cos * px) - (sin * py) + center.x;
            ty = (sin * px) + (cos * py) + center.y;
        }

        /// <summary>
        /// The unit y axis rotated by the negated angle, e.g. at 90 degrees this gives (1, 0).
        /// </summary>
        public Vector2 Forward()
        {
            float cos = Mathf.Cos(-rad);
            float sin = Mathf.Sin(-rad);
            return new Vector2(cos * 0 - sin * 1, sin * 0 + cos * 1);
        }

        /// <summary>
        /// Projects pOut onto the line through pLine with slope k by intersecting it with the
        /// perpendicular through pOut; k 0 is a horizontal line and is handled apart to avoid
        /// dividing by k. With pLine (0, 0), k 1 and pOut (2, 0), x is 2 / 2 = 1 and y is 1, giving
        /// (1, 1).
        /// </summary>
        public static void GetProjectivePoint(Vector2 pLine, float k, Vector2 pOut, ref Vector2 pProject)
        {
            if (k == 0)
            {
                pProject.x = pOut.x;
                pProject.y = pLine.y;
            }
            else
            {
                pProject.x = (k * pLine.x + pOut.x / k + pOut.y - pLine.y) / (1 / k + k);
                pProject.y = -1 / k * (pProject.x - pOut.x) + pOut.y;
            }
        }

        public bool Intersect(Vector3 point, ref float dst)
        {
            float local_x = 0;
            float local_y = 0;
            float world_x = point.x - center.x;
            float world_y = point.z - center.y;
            PointToRectangleSpace(world_x, world_y, out local_x, out local_y);
            if (local_x >= left && local_x <= right && local_y >= bottom && local_y <= top)
            {
                // dst is the plain x-z distance from center to the point, without offset or
                // rotation.
                dst = Mathf.Sqrt(world_x * world_x + world_y * world_y);
                return true;
            }
            return false;
        }

        public bool IntersectCircle(Vector3 input_point, float input_radius, ref float dst)
        {
            float local_x = 0;
            float local_y = 0;
            float center_x = center.x + offset.x;
            float center_y = center.y + offset.y;
            float world_x = input_point.x - center.x;
            float world_y = input_point.z - center.y;
            PointToRectangleSpace(world_x, world_y, out local_x, out local_y);
            // disX and disY are the point's distances from center plus offset along the
            // rectangle's own axes.
            float disX = Mathf.Abs(local_x - center_x);
            float disY = Mathf.Abs(local_y - center_y);
            float halfWidth = Width * 0.5f;
            float halfHeight = Height * 0.5f;

            if (disX > (halfWidth + input_radius))
            {
                return false;
            }

            if (disY > (halfHeight + input_radius))
            {
                return false;
            }

            // Inside the width band the reported distance is disX alone, and inside the height
            // band it is disY; only the corner case below measures a distance to the nearest
            // corner. With half sizes 1 and 3, radius 1, disX 1.6 and disY 3.6, dx and dy are 0.6,
            // their squared sum 0.72 is within 1, and dst is about 0.85.
            if (disX <= halfWidth)
            {
                dst = disX;
                return true;
            }
            if (disY <= halfHeight)
            {
                dst = disY;
                return true;
            }
            float dx = disX - halfWidth;
            float dy = disY - halfHeight;
            float sqrtDstSqr = dx * dx + dy * dy;
            float cir2 = input_radius * input_radius;
            bool res = sqrtDstSqr <= cir2;
            if (res)
            {
                dst = Mathf.Sqrt(sqrtDstSqr);
            }
            return res;
        }

        #region 绘制
        /// <summary>
        /// Corners are built around offset and turned about y by Angle, the same turn Right and
        /// Forward give in the x-z plane. They are placed at center, at the height s_GetHeight
        /// writes into y, raised by 0.5.
        /// </summary>
        public void DrawGizmos()
        {
            float y = 0;
            EasyCollider2DUtils.s_GetHeight(center.x, center.y, ref y);
            y += 0.5f;
            float hHeight = Height * 0.5f;
            float hWidth = Width * 0.5f;
            Vector3 p1 = new Vector3(offset.x - hWidth, 0, offset.y - hHeight);
            Vector3 p2 = new Vector3(offset.x + hWidth, 0, offset.y - hHeight);
            Vector3 p3 = new Vector3(offset.x - hWidth, 0, offset.y + hHeight);
            Vector3 p4 = new Vector3(offset.x + hWidth, 0, offset.y + hHeight);
            Quaternion q = Quaternion.Euler(new Vector3(0, Angle, 0));
            p1 = q * p1;
            p2 = q * p2;
            p3 = q * p3;
            p4 = q * p4;
            Gizmos.color = Color.yellow;

            Vector3 v = new Vector3(center.x, y, center.y);
            Gizmos.DrawLine(v + p1, v + p2);
            Gizmos.DrawLine(v + p3, v + p4);
            Gizmos.DrawLine(v + p1, v + p3);
            Gizmos.DrawLine(v + p2, v + p4);
        }
        #endregion
    }
}
