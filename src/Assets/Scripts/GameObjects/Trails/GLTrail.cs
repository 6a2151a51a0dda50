/*
 * Records a trail as a ring buffer of points that follows this object, and draws it on every
 * render as a strip of flat-colour quads using immediate-mode GL. Update adds a point when the
 * heading turns by more than maxAngle degrees; otherwise it drags the newest point along.
 * InsertPoint keeps the ring at its size by dropping the oldest point once full. OnRenderObject
 * reads the same buffer, and Clear empties it by resetting both indices.
 */
using UnityEngine;

public class GLTrail : BaseEntity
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
    /// Counts the points between startIndex and endIndex. One slot always stays empty, so at most
    /// maxPoints - 1 are held, for example 99 of 100.
    /// </summary>
    private int Count { get { return (endIndex - startIndex + maxPoints) % maxPoints; } }

    private struct Point
    {
        public Vector3 position;
        public Vector3 right;
        public Quaternion rotation;
        public void update(Vector3 pos, Vector3 right, Quaternion rot) { position = pos; this.right = right; rotation = rot; }
    }

    protected override void Awake()
    {
        base.Awake();
        points = new Point[maxPoints];
        for (int i = 0; i < maxPoints; i++)
        {
            points[i] = new Point();
        }

        trailObj = new GameObject("Trail");

        // The trail object is created unparented at the origin with identity rotation and unit
        // scale.
        trailObj.transform.parent = null;
        trailObj.transform.position = Vector3.zero;
        trailObj.transform.rotation = Quaternion.identity;
        trailObj.transform.localScale = Vector3.one;

        MeshFilter mf = trailObj.AddComponent(typeof(MeshFilter)) as MeshFilter;
        mesh = mf.mesh;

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
        Destroy(lineMaterial);
    }

    private Point[] points;
    private int startIndex;
    private int endIndex;

    private void Update()
    {
        finishedEmitting = false;

        if (!emit)
            return;

        // Movement below minVertexDistance since the last recorded position changes nothing.
        if (Vector3.Distance(transform.position, lastPos) < minVertexDistance)
            return;

        // Both indices are zero only when the buffer is empty, because a full ring moves
        // startIndex off zero. The first step therefore inserts two points to form a segment.
        if (startIndex == 0 && endIndex == 0)
        {
            InsertPoint(transform);
            InsertPoint(transform);
        }
        else if (Quaternion.Angle(transform.rotation, points[(endIndex - 1 + maxPoints) % maxPoints].rotation) > maxAngle) // dir change
        {
            InsertPoint(transform);
        }
        else
        {
            // Only the position and right vector move; the stored rotation is kept, so the turn
            // test still compares against the heading where this point began.
            points[(endIndex - 1 + maxPoints) % maxPoints].update(transform.position, transform.right, points[(endIndex - 1 + maxPoints) % maxPoints].rotation);
        }

        lastPos = transform.position;
        lastRight = transform.right;
        lastRot = transform.rotation;
    }

    Vector3 lastPos;
    Vector3 lastRight;
    Quaternion lastRot;
    Material lineMaterial;

    void CreateLineMaterial()
    {
        if (!lineMaterial)
        {
            lineMaterial = new Material("Shader \"Lines/Colored Blended\" {" +
                "SubShader { Pass { " +
                "    Blend SrcAlpha OneMinusSrcAlpha " +
                "    ZWrite Off Cull Off Fog { Mode Off } " +
                "    BindChannels {" +
                "      Bind \"vertex\", vertex Bind \"color\", color }" +
                "} } }");
            lineMaterial.hideFlags = HideFlags.HideAndDontSave;
            lineMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
        }
    }

    void OnRenderObject()
    {
        int count = Count;

        CreateLineMaterial();
        // set the current material
        lineMaterial.SetPass(0);

        GL.PushMatrix();

        // Draw lines
        GL.Begin(GL.QUADS);
        GL.Color(material.color);

        int i1, i2;
        // Each quad spans two neighbouring points, with both edges offset by half the width along
        // the first point's right vector.
        for (int i = 0; i < count - 1; i++)
        {
            i1 = (startIndex + i) % maxPoints;
            i2 = (startIndex + i + 1) % maxPoints;
            GL.Vertex(points[i1].position - (points[i1].right * width * 0.5f));
            GL.Vertex(points[i1].position + (points[i1].right * width * 0.5f));
            GL.Vertex(points[i2].position + (points[i1].right * width * 0.5f));
            GL.Vertex(points[i2].position - (points[i1].right * width * 0.5f));
        }

        GL.End();
        GL.PopMatrix();
    }

    // Hides the trail and resets the trail index
    public void Clear()
    {
        endIndex = 0;
        startIndex = 0;

        trailObj.renderer.enabled = false;
    }

    private void InsertPoint(Transform trans)
    {
        InsertPoint(trans.position, trans.right, trans.rotation);
    }

    private void InsertPoint(Vector3 pos, Vector3 right, Quaternion rot)
    {
        points[endIndex].update(pos, right, rot);
        endIndex = (endIndex + 1) % maxPoints;
        if (endIndex == startIndex)
        {
            // When the ring is full the oldest point is dropped. With 100 slots, start 0 and end
            // 99, an insert sets end to 0 and start to 1.
            startIndex = (startIndex + 1) % maxPoints;
        }

        if (Count >= 2)
        {
            trailObj.renderer.enabled = true;
        }
    }
}
