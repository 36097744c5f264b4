/*
 * Fills a width-by-height grid of Block tiles that grows right and down from the origin.
 * UpdateVisual then hides every tile's renderer and shows a single sprite chosen by the grid size.
 */
using UnityEngine;
using Network.Share.Protocol;

public class Block : GameObjectBase
{
    public int width;
    public int height;
    public override void Create()
    {
        base.Create();
        tilePref = Resources.Load("ObjectTiles/Block") as GameObject;
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                GameObject blockObject = GameObject.Instantiate(tilePref);
                blockObject.transform.parent = transform;
                BoxCollider2D blockCollider = blockObject.GetComponent<BoxCollider2D>();
                // Tile (i, j) is centered half a tile in, plus i tiles to the right and j tiles
                // down; with 1x1 colliders, (2, 1) lands at (2.5, -1.5).
                blockObject.transform.localPosition = new Vector3(blockCollider.size.x / 2, -blockCollider.size.y / 2, 0) + new Vector3(blockCollider.size.x * i, -blockCollider.size.y * j, 0);
            }
        }
    }

    protected override void UpdateVisual()
    {
        base.UpdateVisual();
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetComponent<SpriteRenderer>().enabled = false;
        }
        // This sprite is created after the hiding loop, so it stays visible; width 3 and height 2
        // load "block3x2" centered at (1.5, -1).
        GameObject sprite = new GameObject();
        SpriteRenderer sr = sprite.AddComponent<SpriteRenderer>();
        sr.material = GameManager.instance.spriteModeMat;
        sr.sprite = LoadSprite(string.Format("block{0}x{1}", width, height));
        sprite.transform.parent = transform;
        sprite.transform.localRotation = Quaternion.identity;
        sprite.transform.localPosition = new Vector3(width / 2f, -height / 2f, 0);
    }
}
