/*
 * Chains its children into a hinged row. During Init, each child after the first gets three hinge
 * joints to the previous child's Rigidbody2D, and Update drops any joint that has lost its
 * connection.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThanhChuyenDong : ObjectBase
{
    public List<HingeJoint2D> joints = new List<HingeJoint2D>();
    /// <summary>
    /// The anchor at x -0.5 on this child and the connected anchor at x 0.5 on the previous child
    /// join the two at the same height. Three joints at heights 0.5, 0.12 and 0.3 keep the pair
    /// from pivoting about a single point.
    /// </summary>
    private void InitJoint(GameObject child, Rigidbody2D connectRb, float y)
    {
        HingeJoint2D joint = child.AddComponent<HingeJoint2D>();
        joint.connectedBody = connectRb;
        joint.anchor = new Vector2(-0.5f, y);
        joint.connectedAnchor = new Vector2(0.5f, y);
        joints.Add(joint);
    }

    public override void Init()
    {
        base.Init();
        Rigidbody2D connectRb = null;
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject child = transform.GetChild(i).gameObject;
            if (i > 0)
            {
                InitJoint(child, connectRb, 0.5f);
                InitJoint(child, connectRb, 0.12f);
                InitJoint(child, connectRb, 0.3f);
                connectRb = child.GetComponent<Rigidbody2D>();
            }
            else
            {
                connectRb = child.GetComponent<Rigidbody2D>();
            }
        }
    }

    /// <summary>
    /// i only advances when a joint is kept, because RemoveAt shifts the next joint into slot i. A
    /// joint whose connected body is gone is removed from the list and then destroyed.
    /// </summary>
    void Update()
    {
        for (int i = 0; i < joints.Count; )
        {
            var joint = joints[i];
            if (joint == null || joint.connectedBody == null)
            {
                joints.RemoveAt(i);
                Destroy(joint);
            }
            else
                i++;
        }

    }
}
