/*
 * Creates a BongBayPref instance that rises through negative gravity and can be tethered to a
 * Stack body below it. UpdateVisual later fixes its collider, the tether anchor and its sprite,
 * finding each child by name.
 */
using System.Collections.Generic;
using UnityEngine;
using Network.Share.Protocol;

public class BongBay : GameObjectBase
{
    public float size;
    public bool hasStack;
    public float lucKeoBySize = 0.5f;

    public override void Create()
    {
        base.Create();
        tilePref = Resources.Load("ObjectTiles/BongBayPref") as GameObject;
        GameObject bongBay = GameObject.Instantiate(tilePref);
        bongBay.transform.parent = this.transform;
        bongBay.transform.localPosition = Vector3.zero;
        bongBay.transform.localScale = Vector3.one * size;
        // Gravity is the negated pull: 0.5 gives -0.5, which is half of normal gravity acting
        // upward.
        bongBay.GetComponent<Rigidbody2D>().gravityScale = -lucKeoBySize;

        if (hasStack)
        {
            GameObject stack = new GameObject();
            stack.name = "Stack";
            stack.transform.parent = transform;
            stack.transform.localScale = Vector3.one;
            // The Stack sits 0.1 inside the body's bottom edge, at -0.4 for size 1.
            stack.transform.localPosition = new Vector3(bongBay.transform.localPosition.x, -(bongBay.transform.localScale.y / 2 - 0.1f), bongBay.transform.localPosition.z);
            stack.AddComponent<Rigidbody2D>();
            HingeJoint2D joint = stack.AddComponent<HingeJoint2D>();
            joint.connectedBody = bongBay.GetComponent<Rigidbody2D>();
        }
    }

    protected override void UpdateVisual()
    {
        base.UpdateVisual();
        Transform bongBayPref = transform.FindChild("BongBayPref(Clone)");
        bongBayPref.gameObject.AddMissingComponent<BongBayPref>();
        bongBayPref.GetComponent<CircleCollider2D>().radius = 0.4f;
        bongBayPref.GetComponent<CircleCollider2D>().offset = Vector2.zero;

        //joints
        if (transform.FindChild("Stack") != null)
        {
            HingeJoint2D joint = transform.FindChild("Stack").GetComponent<HingeJoint2D>();
            // Automatic configuration is turned off so the fixed (0, -0.4) anchor on the body
            // holds.
            joint.autoConfigureConnectedAnchor = false;
            joint.connectedAnchor = new Vector2(0, -0.4f);
        }

        //sprite
        if (bongBayPref.GetComponent<SpriteRenderer>() == null)
        {
            bongBayPref = bongBayPref.FindChild("visual");
        }
        bongBayPref.GetComponent<SpriteRenderer>().sprite = GameObjectBase.LoadSprite("bongbay");
    }
}
