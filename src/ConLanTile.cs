/*
 * Pushes any rigidbody that stays in its trigger along the tile's z-rotation direction, scaled by
 * conLanForce, and ignores other tiles and characters.
 */
using UnityEngine;
using System.Collections.Generic;
using Network.Share.Protocol;

public class ConLanTile : MonoBehaviour
{
    public float conLanForce = 5;
    public bool isUseVisualSpeed;
    public float visualSpeed = 4.0f;
    Vector3 direct;
    List<Rigidbody2D> listRigid2D = new List<Rigidbody2D>();

    void Start()
    {
        float angle = transform.rotation.eulerAngles.z;
        // Push direction follows the tile's z rotation; 30° gives (0.866, 0.5), 180° gives (-1, 0).
        direct = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
        direct = direct.normalized;
    }
    void FixedUpdate()
    {
    }

    void OnTriggerStay2D(Collider2D collider)
    {
        if (collider.name.Contains("ConLanTile") || collider.name.Contains("Character"))
        {
            return;
        }
        if (collider.GetComponent<Rigidbody2D>() != null)
        {
            // The force is applied on every physics step for as long as the contact lasts.
            collider.GetComponent<Rigidbody2D>().AddForce(direct * conLanForce);

            if (collider is BoxCollider2D)
            {
                // Box colliders touching parts not named "Under" are also lifted 0.0001 on each
                // step.
                if (!name.Contains("Under"))
                {
                    collider.transform.position = new Vector3 (collider.transform.position.x, collider.transform.position.y + 0.0001f, collider.transform.position.z);
                }
            }
        }
    }
}
