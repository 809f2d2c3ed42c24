// Stand-in for the Unity engine: 2D ray casts against enabled BoxCollider2Ds on active scene objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return Raycast(origin, direction, distance, layerMask, float.NegativeInfinity, float.PositiveInfinity);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
        {
            List<RaycastHit2D> hits = Cast(origin, direction, distance, layerMask, minDepth, maxDepth);
            return hits.Count > 0 ? hits[0] : new RaycastHit2D();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return RaycastAll(origin, direction, distance, layerMask, float.NegativeInfinity, float.PositiveInfinity);
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
        {
            return Cast(origin, direction, distance, layerMask, minDepth, maxDepth).ToArray();
        }

        // All hits along the segment, nearest first (ties keep the colliders' creation order).
        private static List<RaycastHit2D> Cast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            Vector2 dir = direction.normalized;
            bool pointTest = distance <= 0f || (dir.x == 0f && dir.y == 0f);
            if (float.IsNaN(distance))
            {
                return hits;
            }
            if (minDepth > maxDepth)
            {
                float t = minDepth;
                minDepth = maxDepth;
                maxDepth = t;
            }
            // Only BoxCollider2D shapes are tested in this stub, whereas Unity's 2D casts consider
            // every enabled Collider2D type.
            foreach (BoxCollider2D box in Host.Colliders())
            {
                if (!box.enabled || box.destroyed)
                {
                    continue;
                }
                GameObject go = box.gameObject;
                if ((layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                Vector3 position = box.transform.position;
                if (position.z < minDepth || position.z > maxDepth)
                {
                    continue;
                }
                float minX, minY, maxX, maxY;
                box.GetWorldBox(position, out minX, out minY, out maxX, out maxY);
                bool inside = origin.x >= minX && origin.x <= maxX && origin.y >= minY && origin.y <= maxY;
                if (!inside)
                {
                    if (pointTest)
                    {
                        continue;
                    }
                    // Cheap rejection: the segment's bounding box must overlap the box.
                    if (!float.IsInfinity(distance))
                    {
                        Vector2 end = origin + dir * distance;
                        if (Math.Max(origin.x, end.x) < minX || Math.Min(origin.x, end.x) > maxX
                            || Math.Max(origin.y, end.y) < minY || Math.Min(origin.y, end.y) > maxY)
                        {
                            continue;
                        }
                    }
                }
                if (!go.IsLive)
                {
                    continue;
                }
                // A hit is always reported when the origin lies inside the box in this stub; Unity
                // does so only while Physics2D.queriesStartInColliders is true.
                if (inside)
                {
                    hits.Add(new RaycastHit2D(box, origin, -dir, 0f));
                    continue;
                }
                float enter;
                Vector2 normal;
                if (Segment(origin, dir, distance, minX, minY, maxX, maxY, out enter, out normal))
                {
                    hits.Add(new RaycastHit2D(box, origin + dir * enter, normal, enter));
                }
            }
            // Stable sort by distance.
            List<RaycastHit2D> sorted = new List<RaycastHit2D>(hits.Count);
            int[] order = new int[hits.Count];
            for (int i = 0; i < order.Length; i++)
            {
                order[i] = i;
            }
            Array.Sort(order, (a, b) =>
            {
                int c = hits[a].distance.CompareTo(hits[b].distance);
                return c != 0 ? c : a.CompareTo(b);
            });
            foreach (int i in order)
            {
                sorted.Add(hits[i]);
            }
            return sorted;
        }

        // Slab test of the segment origin + dir * [0, length] against the box (origin outside the box).
        private static bool Segment(Vector2 o, Vector2 d, float length, float minX, float minY, float maxX, float maxY, out float enter, out Vector2 normal)
        {
            double tMin = 0.0;
            double tMax = length;
            normal = Vector2.zero;
            enter = 0f;
            if (!Slab(o.x, d.x, minX, maxX, ref tMin, ref tMax, new Vector2(-1f, 0f), ref normal))
            {
                return false;
            }
            if (!Slab(o.y, d.y, minY, maxY, ref tMin, ref tMax, new Vector2(0f, -1f), ref normal))
            {
                return false;
            }
            enter = (float)tMin;
            return true;
        }

        private static bool Slab(float o, float d, float min, float max, ref double tMin, ref double tMax, Vector2 axisNormal, ref Vector2 normal)
        {
            if (Math.Abs(d) < 1e-12f)
            {
                return o >= min && o <= max;
            }
            double t1 = (min - o) / (double)d;
            double t2 = (max - o) / (double)d;
            Vector2 n = axisNormal;
            if (t1 > t2)
            {
                double t = t1;
                t1 = t2;
                t2 = t;
                n = -axisNormal;
            }
            if (t1 > tMin)
            {
                tMin = t1;
                normal = n;
            }
            if (t2 < tMax)
            {
                tMax = t2;
            }
            return tMin <= tMax;
        }
    }
}
