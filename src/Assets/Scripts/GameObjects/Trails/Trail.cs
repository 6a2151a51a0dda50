/*
 * Builds a ribbon mesh behind this object from a ring buffer of recorded points. Each frame,
 * Update starts the trail, adds a point after a turn of more than maxAngle degrees, or drags the
 * newest point, and then calls Rebuild with the matching mode. Rebuild either moves only the
 * newest two vertices, appends vertices for new points, or regenerates all vertices and triangles,
 * and then copies them into the mesh. Clear disables every point so that a full rebuild stops at
 * the first unused slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class Trail : BaseEntity
{
    public bool emit = true;
    public Material material;
    private Material instanceMaterial;
    public float maxAngle = 2f;
    public float width;
    public int maxPoints = 100;
    public float minVertexDistance;

    private bool finishedEmitting = true;
    private GameObject trailObj;
    private Mesh mesh;

    /// <summary>
    /// enabled marks a slot that holds recorded data; RebuildAll stops at the first slot that is
    /// not enabled.
    /// </summary>
    private class Point
    {
        public bool enabled;
        public Vector3 position = Vector3.zero;
        public Quaternion rotation = Quaternion.identity;
        public Point()
        {
            enabled = false;
        }
        public void update(Vector3 pos, Quaternion rot)
        {
            position = pos;
            rotation = rot;
            enabled = true;
        }
    }

    private int Count { get { return (endIndex - startIndex + maxPoints) % maxPoints; } }

    protected override void Awake()
    {
        base.Awake();
        points = new Point[maxPoints];
        for (int i = 0; i < maxPoints; i++)
        {
            points[i] = new Point();
        }

        trailObj = new GameObject("Trail");

        trailObj.transform.parent = null;
        trailObj.transform.position = Vector3.zero;
        trailObj.transform.rotation = Quaternion.identity;
        trailObj.transform.localScale = Vector3.one;

        MeshFilter mf = trailObj.AddComponent(typeof(MeshFilter)) as MeshFilter;
        mesh = mf.mesh;
        mesh.MarkDynamic();

        trailObj.AddComponent(typeof(MeshRenderer));

        // Make an instance of the material so as not to edit the original
        instanceMaterial = new Material(material);
        trailObj.renderer.material = instanceMaterial;

        trailObj.hideFlags = HideFlags.HideInHierarchy;
    }

    private void OnDestroy()
    {
        Destroy(trailObj);
        Destroy(instanceMaterial);
    }

    private Point[] points;
    private int startIndex;
    private int endIndex;

    private void Update()
    {
        finishedEmitting = false;

        if (!emit)
            return;

        if (Vector3.Distance(transform.position, lastPos) < minVertexDistance)
            return;

        // Both indices are zero only on an empty ring, so two points are added and the whole mesh
        // is built.
        if (startIndex == 0 && endIndex == 0)
        {
            InsertPoint(transform);
            InsertPoint(transform);
            Rebuild(RebuildMode.RebuildAll);
        }
        else if (Quaternion.Angle(transform.rotation, points[(endIndex - 1 + maxPoints) % maxPoints].rotation) > maxAngle) // dir change
        {
            InsertPoint(transform);
            Rebuild(RebuildMode.PointAdded);
        }
        else
        {
            // The stored rotation stays, so the turn test compares against the heading where this
            // point started.
            points[(endIndex - 1 + maxPoints) % maxPoints].update(transform.position, points[(endIndex - 1 + maxPoints) % maxPoints].rotation);
            Rebuild(RebuildMode.MoveLastVertices);
        }

        lastPos = transform.position;
        lastRot = transform.rotation;
    }

    private void Rebuild(RebuildMode rebuildMode)
    {
        int count = Count;
        if (count == maxPoints - 1 && rebuildMode == RebuildMode.PointAdded) rebuildMode = RebuildMode.RebuildAll; // the ring is full: its oldest point has gone

        // No lists exist before the first call, so the first rebuild always regenerates
        // everything.
        if (vertices == null) rebuildMode = RebuildMode.RebuildAll;

        if (rebuildMode == RebuildMode.MoveLastVertices)
        {
            // Vertices are inserted at the front of the list, so the newest point's two vertices
            // sit at indices 0 and 1. Both use this object's current right vector.
            vertices[1] = points[(endIndex - 1 + maxPoints) % maxPoints].position + transform.right * (width * 0.5f);
            vertices[0] = points[(endIndex - 1 + maxPoints) % maxPoints].position - transform.right * (width * 0.5f);
            // Simply moving the last two vertices to the current position

        }
        else if (rebuildMode == RebuildMode.PointAdded)
        {
            // Building up only the new vertices, not all of them
            for (int i = (vertices.Count / 2); i < count - 1; i++)
            {
                // vertices.Count / 2 is the number of points already in the mesh, so the loop
                // starts at the first point not yet added.
                int index = (startIndex + i) % maxPoints;
                vertices.Insert(0, points[index].position + transform.right * (width * 0.5f));
                vertices.Insert(0, points[index].position - transform.right * (width * 0.5f));

                int triangleIndex = i * 2;

                triangles.Insert(0, triangleIndex);
                triangles.Insert(0, triangleIndex - 1);
                triangles.Insert(0, triangleIndex - 2);

                triangles.Insert(0, triangleIndex - 1);
                triangles.Insert(0, triangleIndex);
                triangles.Insert(0, triangleIndex + 1);
            }

        }
        else if (rebuildMode == RebuildMode.RebuildAll)
        {
            vertices = new List<Vector3>(count * 2);
            triangles = new List<int>((count - 1) * 6);
            for (int i = 0; i < count; i++)
            {
                int index = (startIndex + i) % maxPoints;
                if (!points[index].enabled) break;
                // Every offset uses this object's current right vector rather than a per-point
                // one.
                vertices.Insert(0, points[index].position + transform.right * (width * 0.5f));
                vertices.Insert(0, points[index].position - transform.right * (width * 0.5f));

                if (i > 0)
                {
                    // For i = 1, the vertices become L1, R1, L0, R0, and the triangles gain
                    // (3,2,1) and (0,1,2), the two halves of the quad between the first two
                    // points.
                    int triangleIndex = i * 2;
                    triangles.Insert(0, triangleIndex);
                    triangles.Insert(0, triangleIndex - 1);
                    triangles.Insert(0, triangleIndex - 2);

                    triangles.Insert(0, triangleIndex - 1);
                    triangles.Insert(0, triangleIndex);
                    triangles.Insert(0, triangleIndex + 1);
                }
            }
        }
        else
        {
            return;
        }

        // Clean up to stop extra triangles appearing?
        if (vertices.Count > maxPoints * 2)
        {
            // Caps the vertex list at two per buffer slot.
            vertices.RemoveRange(maxPoints * 2, vertices.Count - (maxPoints * 2));
        }

        if (triangles.Count > maxPoints * (maxPoints - 1) * 6)
        {
            triangles.RemoveRange((maxPoints - 1) * 6, triangles.Count - (maxPoints * 2));
        }

        // Clearing first lets the new vertex array shrink without old triangles indexing past its
        // end.
        mesh.Clear();

        mesh.vertices = vertices.ToArray();
        mesh.triangles = triangles.ToArray();
    }

    Vector3 lastPos;
    Quaternion lastRot;
    List<Vector3> vertices;
    List<int> triangles;

    // Clears the trail and resets the trail index
    public void Clear()
    {
        // Disabling every slot makes the next full rebuild stop at once; the next Update then sees
        // both indices at zero and starts afresh.
        for (int i = maxPoints - 1; i >= 0; i--)
        {
            points[i].enabled = false;
        }

        endIndex = 0;
        startIndex = 0;

        trailObj.renderer.enabled = false;
    }

    private void InsertPoint(Transform trans)
    {
        InsertPoint(trans.position, trans.rotation);
    }

    private void InsertPoint(Vector3 pos, Quaternion rot)
    {
        points[endIndex].update(pos, rot);
        endIndex = (endIndex + 1) % maxPoints;
        if (endIndex == startIndex)
        {
            // When the ring fills, the oldest point is dropped, which is why Rebuild switches
            // PointAdded to a full rebuild at that size.
            startIndex = (startIndex + 1) % maxPoints;
        }

        if (Count >= 2)
        {
            trailObj.renderer.enabled = true;
        }
    }

    public enum RebuildMode
    {
        RebuildAll,
        PointAdded,
        MoveLastVertices
    }
}
