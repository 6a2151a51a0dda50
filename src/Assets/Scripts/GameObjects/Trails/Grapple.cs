/*
 * Stretches a line renderer between this object and a parent transform, and tints it along with
 * the inherited renderer.
 */
using UnityEngine;

public class Grapple : BaseEntity
{
    public Transform parent;
    private LineRenderer lr;
    public Vector3 parentPos;

    protected override void Awake()
    {
        base.Awake();
        lr = GetComponent<LineRenderer>();
    }

    private void LateUpdate()
    {
        // LateUpdate runs after movement, so both ends use this frame's final positions.
        lr.SetPosition(0, transform.position);
        lr.SetPosition(1, parent.position);
    }

    public void SetColor(Color c)
    {
        renderer.color = c;
        lr.material.color = c;
    }
}
