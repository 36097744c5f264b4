/*
 * Spawns a scaled Box with the given mass and can hang it from a Stack body. It always attaches an
 * ErasableObject, whose enabled flag records whether the material is erasable. UpdateVisual reads
 * that same flag to choose the sprite.
 */
using System.Collections.Generic;
using UnityEngine;
using Network.Share.Protocol;

public class Box : GameObjectBase
{
    public float size;
    public float mass;
    public bool hasStack;

    public override void Create()
    {
        base.Create();
        tilePref = Resources.Load("ObjectTiles/Box") as GameObject;
        GameObject blockObject = GameObject.Instantiate(tilePref);
        blockObject.transform.parent = transform;
        blockObject.transform.localScale = new Vector3(size, size, 1);
        blockObject.transform.localPosition = Vector3.zero;
        Rigidbody2D rb = blockObject.GetComponent<Rigidbody2D>();
        rb.mass = mass;
        // The component is added in every case so UpdateVisual always finds it; only its enabled
        // state differs.
        var erasable = blockObject.AddMissingComponent<ErasableObject>();

        if (material == MaterialType.ERASABLE)
        {
            erasable.enabled = true;
        }
        else
        {
            erasable.enabled = false;
        }
        if (hasStack)
        {
            GameObject stack = new GameObject();
            stack.name = "Stack";
            stack.transform.parent = transform;
            stack.transform.localScale = Vector3.one;
            // The Stack body sits 0.1 below the box's top edge and is hinged to the box's
            // rigidbody.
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
        if (renderer == null)
        {
            // Without a renderer there is nothing to skin, so the erasable lookup below is
            // skipped.
            return;
        }
        ErasableObject erasable = GetComponentInChildren<ErasableObject>();
        // Enabled means erasable, which gets the "Hop" sprite; otherwise the box gets
        // "hop_static".
        if (erasable.enabled)
        {
            renderer.sprite = GameManager.GetSprite("Hop");
        }
        else
        {
            renderer.sprite = GameManager.GetSprite("hop_static");
        }
        // A scale of 1/size (0.5 for size 2) cancels the box's scale when the renderer sits under
        // the scaled object.
        renderer.transform.localScale = new Vector3(1f / size, 1f / size, 1);
    }
}
