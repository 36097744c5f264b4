/*
 * Builds a hinged rig from three parts: a ThanhNgang bar of odd length, a KimTuThap body hinged
 * under the bar's middle segment, and a JumpTriggerBox at each end segment. Create builds the
 * pieces, and InitJumpTrigger reads the thanhNgang field that Create sets. UpdateVisual reskins an
 * existing hierarchy, finding children by name. It also removes duplicate HingeJoint2D components
 * below the root, re-anchors the rest, and rebuilds both triggers using the first trigger's force
 * and vX. Update watches thanhGiua, the middle segment that UpdateVisual stores, and disables
 * every trigger once that segment is gone.
 */
using Network.Share.Protocol;
using System.Collections.Generic;
using UnityEngine;

public class BapBenh : GameObjectBase
{
    public int sizeThanhNgang;
    public float sizeKimTuThap = 2f;
    public float jumpForce = 800;

    GameObject kimTuThap;
    ThanhNgang thanhNgang;
    GameObject thanhGiua;
    bool isDestroy;

    public override void Create()
    {
        base.Create();
        // An even size is raised to the next odd number so the bar has exactly one middle segment;
        // 4 becomes 5, giving middle index 2.
        if (sizeThanhNgang % 2 == 0)
        {
            sizeThanhNgang += 1;
        }
        GameObject thanhNgangObject = new GameObject();
        thanhNgangObject.transform.parent = transform;
        thanhNgangObject.name = "ThanhNgang";
        thanhNgangObject.transform.localScale = Vector3.one;
        thanhNgangObject.transform.localPosition = Vector3.zero;

        // ThanhNgang gets its size and material before its own Create runs, which builds the
        // segments that CreateKimTuThap and InitJumpTrigger then look up by child index.
        thanhNgang = thanhNgangObject.AddComponent<ThanhNgang>();
        thanhNgang.size = sizeThanhNgang;
        thanhNgang.material = material;
        thanhNgang.Create();
        CreateKimTuThap();
        InitJumpTrigger(-1);
        InitJumpTrigger(1);
    }

    public void CreateKimTuThap()
    {
        // Index of the center segment in the bar's first child row; for size 5 it is 2.
        int middleIndex = (thanhNgang.size - 1) / 2;
        GameObject thanhThu1 = thanhNgang.transform.GetChild(0).gameObject;
        GameObject connectedObject = thanhThu1.transform.GetChild(middleIndex).gameObject;
        float edgeY = 0;
        // When the segment has a collider, its height pushes the KimTuThap body further down so it
        // sits below that segment.
        BoxCollider2D connectCol = connectedObject.GetComponentInChildren<BoxCollider2D>();
        if (connectCol != null)
        {
            edgeY = connectCol.size.y;
        }

        GameObject kimTuThapObject = Instantiate(Resources.Load("ObjectTiles/KimTuThap") as GameObject);
        kimTuThapObject.transform.parent = transform;
        kimTuThapObject.transform.localScale = new Vector3(sizeKimTuThap, sizeKimTuThap, 1);
        // With sizeKimTuThap 2 and edgeY 0.3, this gives -(1 * 1.3 / 3) - 0.3, about -0.733.
        float y = -(sizeKimTuThap / 2 * 1.3f / 3) - edgeY;
        // x is half the bar length, so size 5 gives 2.5.
        kimTuThapObject.transform.localPosition = new Vector3(thanhNgang.size / 2f, y, 0);
        kimTuThap = kimTuThapObject;
        Rigidbody2D connectRb = kimTuThap.GetComponent<Rigidbody2D>();
        // Both anchors sit at each body's local origin because y is 0, so the middle segment
        // pivots on the KimTuThap body.
        InitJoint(connectedObject, connectRb, 0);
    }

    void InitJumpTrigger(int direction, float force = -1, float vx = 3f)
    {
        // The field is empty when this runs on a hierarchy that Create did not build in this
        // instance, so the bar is found by its child name.
        if (thanhNgang == null)
        {
            thanhNgang = transform.Find("ThanhNgang").GetComponent<ThanhNgang>();
        }
        // Direction 1 picks segment 0 and direction -1 picks the last segment.
        int endIndex = direction == 1 ? 0 : thanhNgang.size - 1;
        GameObject thanhThu1 = thanhNgang.gameObject.transform.GetChild(0).gameObject;
        GameObject connectedObject = thanhThu1.transform.GetChild(endIndex).gameObject;
        BoxCollider2D connectCol = thanhThu1.GetComponent<BoxCollider2D>();
        GameObject jumpTriggerBoxObject = new GameObject();
        jumpTriggerBoxObject.name = "JumpTriggerBox";
        jumpTriggerBoxObject.transform.parent = connectedObject.transform;
        jumpTriggerBoxObject.layer = LayerMask.NameToLayer("Trigger");
        BoxCollider2D jumpTriggerBoxCollider = jumpTriggerBoxObject.AddComponent<BoxCollider2D>();
        // The box is a third of the bar long and 0.3 high; size 5 gives about 1.667 by 0.3.
        jumpTriggerBoxCollider.size = new Vector2(thanhNgang.size / 3f, 0.3f);
        // The x offset points against direction: -0.833 for direction 1 and +0.833 for -1. The y
        // offset puts the box's bottom edge at the object's origin.
        jumpTriggerBoxCollider.offset = new Vector2(jumpTriggerBoxCollider.size.x / 2f * direction * -1, jumpTriggerBoxCollider.size.y / 2);
        jumpTriggerBoxCollider.isTrigger = true;

        // The object is then shifted by the width minus 0.5 (1.167 for size 5 with direction 1)
        // and raised 0.2.
        float jumpTriggerX = direction == 1 ? jumpTriggerBoxCollider.size.x - 0.5f : -jumpTriggerBoxCollider.size.x + 0.5f;
        jumpTriggerBoxObject.transform.localRotation = Quaternion.identity;
        jumpTriggerBoxObject.transform.localScale = Vector3.one;
        jumpTriggerBoxObject.transform.localPosition = new Vector3(jumpTriggerX, 0.2f, 0);
        var box = jumpTriggerBoxObject.AddComponent<JumpTriggerBox>();
        // A negative force means the jumpForce field is used; UpdateVisual passes in a force it
        // has copied instead.
        box.force = force < 0 ? jumpForce : force;
        box.vX = vx;
    }

    void InitJoint(GameObject child, Rigidbody2D connectRb, float y)
    {
        // CreateKimTuThap passes y 0, so anchor and connectedAnchor both land at the bodies'
        // origins.
        HingeJoint2D joint = child.AddComponent<HingeJoint2D>();
        Debug.Log(joint);
        joint.connectedBody = connectRb;
        joint.anchor = new Vector2(0, -y);
        joint.connectedAnchor = new Vector2(0, y);
    }

    protected override void UpdateVisual()
    {
        base.UpdateVisual();
        //kim tu thap
        Transform kimTuThapChild = transform.FindChild("KimTuThap(Clone)");
        SpriteRenderer kimTuThapSpriteRenderer = kimTuThapChild.GetComponentInChildren<SpriteRenderer>();
        kimTuThapSpriteRenderer.sprite = GameManager.GetSprite("KimTuThap");

        //than ngang
        Transform thanhNgangChild = transform.FindChild("ThanhNgang");
        Transform thanh1 =  thanhNgangChild.FindChild("Thanh1");
        if (thanh1 == null)
        {
            thanh1 = thanhNgangChild;
        }
        // The middle child of the row is kept so Update can detect when it is destroyed.
        thanhGiua = thanh1.GetChild((thanh1.childCount - 1) / 2).gameObject;

        //sprite cua than ngang
        SpriteRenderer[] thanhNgangSpriteRenderers = thanhNgangChild.GetComponentsInChildren<SpriteRenderer>();

        string prefix = "Bap_benh";
        string suffixL = "L";
        string suffixMain = "Main";
        string suffixR = "R";

        // Renderers come back in hierarchy order. The first gets the L sprite, the last gets the R
        // sprite, every other one gets Main, and all of them draw at order -1.
        for (int i = 0; i < thanhNgangSpriteRenderers.Length; i++)
        {
            string suffix = i == 0 ? suffixL :
                    i == thanhNgangSpriteRenderers.Length - 1 ? suffixR :
                    suffixMain;
            SpriteRenderer sr = thanhNgangSpriteRenderers[i];
            sr.sprite = GameManager.GetSprite(string.Format("{0}_{1}", prefix, suffix));
            sr.sortingOrder = -1;
        }

        //bo bot joint, dupliate anchor
        HingeJoint2D[] joints = GetComponentsInChildren<HingeJoint2D>();
        List<HingeJoint2D> uniqueJoints = new List<HingeJoint2D>();
        foreach (var joint in joints)
        {
            // A joint that repeats an earlier joint's connectedBody and anchor is destroyed; the
            // first one of each set is kept.
            if (uniqueJoints.Exists(x => x.connectedBody == joint.connectedBody && x.anchor == joint.anchor))
            {
                Destroy(joint);
            }
            else
            {
                uniqueJoints.Add(joint);
            }
        }

        //Sua anchor
        joints = GetComponentsInChildren<HingeJoint2D>();
        foreach (var joint in joints)
        {
            // Only joints whose x anchor is more than 0.2 off center are adjusted. Their y is
            // snapped to ±0.199 or 0 according to its band, and connectedAnchor mirrors x; for
            // example, anchor (0.5, 0.3) becomes (0.5, 0.199) with connectedAnchor (-0.5, 0.199).
            if (Mathf.Abs(joint.anchor.x) > 0.2f)
            {
                if (joint.anchor.y > 0.1f)
                {
                    joint.anchor = new Vector2(joint.anchor.x, 0.199f);
                    joint.connectedAnchor = new Vector2(- joint.anchor.x, 0.199f);
                }
                else if (joint.anchor.y < -0.1f)
                {
                    joint.anchor = new Vector2(joint.anchor.x, - 0.199f);
                    joint.connectedAnchor = new Vector2(- joint.anchor.x, -0.199f);
                }
                else
                {
                    joint.anchor = new Vector2(joint.anchor.x, 0);
                    joint.connectedAnchor = new Vector2(-joint.anchor.x, 0);
                }
            }
            // Turned off so the physics engine keeps the connectedAnchor written above instead of
            // recalculating it.
            joint.autoConfigureConnectedAnchor = false;
        }

        JumpTriggerBox[] triggers = thanh1.GetComponentsInChildren<JumpTriggerBox>();
        // These defaults apply when no trigger exists under the row; otherwise the first trigger's
        // force and vX are carried over.
        float force = 80f;
        float vX = 0f;
        foreach (JumpTriggerBox trigger in triggers)
        {
            if (trigger != null)
            {
                force = trigger.force;
                vX = trigger.vX;
                break;
            }
        }
        // The old triggers are destroyed and both ends get new ones, so the trigger size and
        // placement follow the current bar size.
        foreach (JumpTriggerBox trigger in triggers)
        {
            Destroy(trigger.gameObject);
        }
        InitJumpTrigger(1, force, vX);
        InitJumpTrigger(-1, force, vX);
    }

    void Update()
    {
        // thanhGiua reads as null once the middle segment's object is destroyed, and that switches
        // off every jump trigger. isDestroy limits this to one pass. Because only UpdateVisual
        // assigns thanhGiua, this also runs if it was never set.
        if (thanhGiua == null && !isDestroy)
        {
            JumpTriggerBox[] boxs = GetComponentsInChildren<JumpTriggerBox>();
            foreach (JumpTriggerBox box in boxs)
            {
                box.enabled = false;
            }
            isDestroy = true;
        }
    }
}
