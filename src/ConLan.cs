/*
 * Lays size ConLanTile prefabs in a row to the right of the origin and gives each tile's
 * ConLanTile components the push force, reversed on parts named "Under". UpdateVisual then sets up
 * each tile's spinning square. The spin direction comes from the force sign of the tile's
 * ConLanTileBox, and the duration comes from that force or from a fixed visual speed. Each tile
 * also gets an end or middle strip sprite.
 */
using System;
using System.Linq;
using UnityEngine;
using Network.Share.Protocol;

public class ConLan : GameObjectBase
{
    public int size;
    public float force;
    public bool fixPosition; // khong cho dc di chuyen

    public override void Create()
    {
        base.Create();
        tilePref = Resources.Load("ObjectTiles/ConLanTile") as GameObject;
        for (int i = 0; i < size; i++)
        {
            GameObject tile = GameObject.Instantiate(tilePref);
            tile.transform.parent = transform;
            BoxCollider2D tileCollider = tile.GetComponent<BoxCollider2D>();
            if (fixPosition)
            {
                // Kinematic tiles are not moved by physics.
                tile.GetComponent<Rigidbody2D>().isKinematic = true;
            }
            // Tile i is centered half a tile in, plus i tiles to the right, and half a tile down,
            // so the row's top-left corner is at the origin.
            tile.transform.localPosition = new Vector3(tileCollider.size.x / 2, -tileCollider.size.y / 2, 0) + Vector3.right * tileCollider.size.x * i;
            if (material == MaterialType.ERASABLE)
            {
                tile.AddComponent<ErasableObject>();
            }
            ConLanTile[] conLanTiles = tile.GetComponentsInChildren<ConLanTile>();
            foreach (var conLanTile in conLanTiles)
            {
                if (conLanTile.gameObject.name.Contains("Under"))
                {
                    // Parts named "Under" push the opposite way.
                    conLanTile.conLanForce = -force;
                }
                else
                {
                    conLanTile.conLanForce = force;
                }
            }
        }
    }

    protected override void UpdateVisual()
    {
        base.UpdateVisual();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform tongChuyen = transform.GetChild(i);

            //an collider
            if (tongChuyen.GetComponent<ErasableObject>() != null)
            {
                // Erasing is switched off on every tile during this pass, whatever the material
                // was at Create.
                tongChuyen.GetComponent<ErasableObject>().enabled = false;
            }

            Transform bangchuyen = tongChuyen.FindChild("square0x0");

            bangchuyen.localScale = Vector3.one;
            Sprite bangChuyenSprite = GameManager.GetSprite("truc_bangtruyen");
            bangchuyen.GetComponent<SpriteRenderer>().sprite = bangChuyenSprite;
            TweenRotation tween = bangchuyen.GetComponent<TweenRotation>();
            ConLanTile conlan = tongChuyen.FindChild("ConLanTileBox").GetComponent<ConLanTile>();

            // A negative force spins from 0 to -359 in reverse and a positive force spins from 0
            // to -359; a force of zero keeps the tween's existing range.
            if (conlan.conLanForce < 0)
            {
                tween.from = new Vector3(0, 0, -359);
                tween.to = new Vector3(0, 0, 0);
            }
            else if (conlan.conLanForce > 0)
            {
                tween.from = new Vector3(0, 0, 0);
                tween.to = new Vector3(0, 0, -359);
            }

            // Duration is 20 / |force|, so force 5 gives a 4-second turn and a larger force spins
            // faster.
            if (!conlan.isUseVisualSpeed)
                tween.duration = 20 / Mathf.Abs(conlan.conLanForce);
            else
                tween.duration = conlan.visualSpeed;

            GameObject visual = new GameObject("bangchuyen_visual");
            // The visual is parented under the tile rather than the root, so childCount does not
            // change while the loop runs.
            visual.transform.parent = transform.GetChild(i);
            visual.transform.localScale = Vector3.one;
            visual.transform.localPosition = Vector3.zero;
            visual.transform.localRotation = Quaternion.identity;

            var renderer = NGUITools.AddMissingComponent<SpriteRenderer>(visual); 
            string suffix;
            // The first tile gets the L end, the last tile gets the R end and the rest get Main.
            if (i == 0)
            {
                suffix = "bangtruyen_L";
            }
            else if (i == transform.childCount - 1)
            {
                suffix = "bangtruyen_R";
            } else
            {
                suffix = "bangtruyen_Main";
            }
            renderer.sprite = GameManager.GetSprite(suffix);

            renderer.material = GameManager.instance.spriteModeMat;
        }
    }

}
