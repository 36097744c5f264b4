/*
 * Instantiates the BombPref prefab under this object with the given mass and marks it erasable
 * when the material calls for it. It can also hang the bomb from a Stack body.
 */
using System.Collections.Generic;
using UnityEngine;
using Network.Share.Protocol;

public class Bomb : GameObjectBase
{
    float size = 1;
    public float weight;
    public bool hasStack = false;
    float explosionMultiple = 3.0f;

    public override void Create()
    {
        base.Create();
        tilePref = Resources.Load("ObjectTiles/BombPref") as GameObject;
        GameObject bomb = GameObject.Instantiate(tilePref);
        bomb.transform.parent = this.transform;
        bomb.transform.localPosition = Vector3.zero;
        bomb.transform.localScale = Vector3.one * size;
        bomb.GetComponent<Rigidbody2D>().mass = weight;

        if (material == MaterialType.ERASABLE)
        {
            // BombPref looks for this component in its Start, which runs after Create returns, to
            // decide whether erasing triggers the explosion.
            bomb.AddComponent<ErasableObject>();
        }

        if (hasStack)
        {
            GameObject stack = new GameObject();
            stack.name = "Stack";
            stack.transform.parent = transform;
            stack.transform.localScale = Vector3.one;
            // The Stack body sits 0.1 below the bomb's top edge (0.4 above center for size 1) and
            // is hinged to the bomb's rigidbody.
            stack.transform.localPosition = new Vector3(bomb.transform.localPosition.x, bomb.transform.localScale.y / 2 - 0.1f, bomb.transform.localPosition.z);
            stack.AddComponent<Rigidbody2D>();
            HingeJoint2D joint = stack.AddComponent<HingeJoint2D>();
            joint.connectedBody = bomb.GetComponent<Rigidbody2D>();
        }
    }
}
