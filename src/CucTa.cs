/*
 * Spawns a scaled, weighted CucTa body that can hang from a Stack body. UpdateVisual sets its
 * sprite and shows the renderers that carry a FixedRotateObject only when some joint in the
 * hierarchy is connected.
 */
using System.Collections.Generic;
using UnityEngine;
using Network.Share.Protocol;

public class CucTa : GameObjectBase
{
    public float mass;
    public float size;
    public bool hasStack;

    public override void Create()
    {
        base.Create();
        tilePref = Resources.Load("ObjectTiles/CucTa") as GameObject;
        GameObject blockObject = GameObject.Instantiate(tilePref);
        blockObject.transform.parent = transform;
        blockObject.transform.localScale = new Vector3(size, size, 1);
        blockObject.transform.localPosition = Vector3.zero;
        Rigidbody2D rb = blockObject.GetComponent<Rigidbody2D>();
        rb.mass = mass;
        if (hasStack)
        {
            GameObject stack = new GameObject();
            stack.name = "Stack";
            stack.transform.parent = transform;
            stack.transform.localScale = Vector3.one;
            stack.transform.localPosition = new Vector3(blockObject.transform.localPosition.x, blockObject.transform.localScale.y / 2 - 0.1f, blockObject.transform.localPosition.z);
            stack.AddComponent<Rigidbody2D>();
            HingeJoint2D joint = stack.AddComponent<HingeJoint2D>();
            joint.connectedBody = rb;
        }
    }

    protected override void UpdateVisual()
    {
        base.UpdateVisual();
        SpriteRenderer renderer = GetComponentInChildren<SpriteRenderer>();
        // Only the first renderer found gets this sprite and a unit scale.
        renderer.sprite = GameManager.GetSprite("CucTa_TreoDay");
        renderer.transform.localScale = Vector3.one;
        HingeJoint2D[] joints = GetComponentsInChildren<HingeJoint2D>();
        bool isTreo = false;
        foreach (var joint in joints)
        {
            // One connected joint is enough. The Stack that Create builds connects to the body, so
            // hasStack marks the object as hanging.
            if (joint.connectedBody != null)
            {
                isTreo = true;
                break;
            }
        }

        SpriteRenderer[] daysLens = GetComponentsInChildren<SpriteRenderer>();
        foreach (var dayLen in daysLens)
        {
            // Renderers with a FixedRotateObject are hidden when nothing hangs, and that component
            // is disabled in either case.
            var fixdRotate = dayLen.GetComponent<FixedRotateObject>();
            if (fixdRotate != null)
            {
                if (!isTreo)
                {
                    dayLen.enabled = false;
                }
                fixdRotate.enabled = false;
            }
        }
    }
}
