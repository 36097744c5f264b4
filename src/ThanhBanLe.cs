/*
 * Builds a one-row erasable platform by configuring and running a ThanhNgang on the same object,
 * then attaches BanLe pieces to its first tile, its last tile or both, according to type. Each
 * tile given a piece is hinged to a new kinematic object named Trai or Phai. UpdateVisual re-skins
 * the tiles and snaps in-row hinge heights, skipping the Trai and Phai hinges by name.
 */
using UnityEngine;

public class ThanhBanLe : GameObjectBase {

    public int size;
    public BanLeSide type;
    private string platformSpriteName = "Platform_Main";
    public override void Create() {
        base.Create();

        // Reuses an existing ThanhNgang if there is one; sizeHeight 1 and ERASABLE send its Create
        // down the row-building path, which makes one child row of size tiles.
        ThanhNgang thanh = this.GetComponent<ThanhNgang>() == null ? gameObject.AddComponent<ThanhNgang>() : this.GetComponent<ThanhNgang>();
        thanh.size = size;
        thanh.sizeHeight = 1;
        thanh.fixPosition = false;
        thanh.material = MaterialType.ERASABLE;
        thanh.Create();

        // Assumes the row ThanhNgang just built is this object's first child; size must be at
        // least 1 for the last-tile index to exist.
        GameObject mainPlatform = transform.GetChild(0).gameObject;
        GameObject firstPlatform = mainPlatform.transform.GetChild(0).gameObject;
        GameObject endPlatform = mainPlatform.transform.GetChild(size-1).gameObject;
        
        GameObject banLeLeft = null;
        GameObject banLeRight = null;
        tilePref = Resources.Load("ObjectTiles/BanLe") as GameObject;
        if(type == BanLeSide.HAI_BEN) {
          banLeLeft = GameObject.Instantiate(tilePref);
          banLeLeft.transform.parent = firstPlatform.transform;
          // The left piece is mirrored by a negative x scale and placed where the first tile's own
          // first child sits.
          banLeLeft.transform.localScale = new Vector3(-1f, 1f, 1f);
          banLeLeft.transform.localPosition = firstPlatform.transform.GetChild(0).localPosition;
          
          banLeRight = GameObject.Instantiate(tilePref);
          banLeRight.transform.parent = endPlatform.transform;
          banLeRight.transform.localScale = new Vector3(1f, 1f, 1f);
          banLeRight.transform.localPosition = endPlatform.transform.GetChild(0).localPosition;
        }
        else if(type == BanLeSide.PHAI) {
          banLeRight = GameObject.Instantiate(tilePref);
          banLeRight.transform.parent = endPlatform.transform;
          banLeRight.transform.localScale = new Vector3(1f, 1f, 1f);
          banLeRight.transform.localPosition = endPlatform.transform.GetChild(0).localPosition;
        } else if(type == BanLeSide.TRAI) {
          banLeLeft = GameObject.Instantiate(tilePref);
          banLeLeft.transform.parent = firstPlatform.transform;
          banLeLeft.transform.localScale = new Vector3(-1f, 1f, 1f);
          banLeLeft.transform.localPosition = firstPlatform.transform.GetChild(0).localPosition;
        }

        // The kinematic anchor object stays in place, so the tile hinged to it can only turn about
        // that point.
        if(banLeLeft != null) {
          GameObject go = new GameObject();
          go.transform.parent = this.transform;
          go.transform.localPosition = endPlatform.transform.localPosition;
          go.name = "Trai";
          Rigidbody2D rb = go.AddComponent<Rigidbody2D>();
          rb.isKinematic = true;
          InitJoint(go, firstPlatform.GetComponent<Rigidbody2D>(), BanLeSide.TRAI, 0.02f);
        }
        if(banLeRight != null) {
          GameObject go = new GameObject();
          go.transform.parent = this.transform;
          go.transform.localPosition = firstPlatform.transform.localPosition;
          go.name = "Phai";
          Rigidbody2D rb = go.AddComponent<Rigidbody2D>();
          rb.isKinematic = true;
          InitJoint(go, endPlatform.GetComponent<Rigidbody2D>(), BanLeSide.PHAI, 0.02f);
        }
    }

  /// <summary>
  /// The anchor lies size-1 units from the anchor object's position, plus a 0.28 side offset. With
  /// size 4 and one-unit tiles, the Trai object sits at the last tile (x=3.5) and gets anchor
  /// x=-3.28, landing at 0.22, the same point as the first tile's connected anchor -0.28 from 0.5.
  /// </summary>
  void InitJoint(GameObject child, Rigidbody2D connectRb, BanLeSide side, float y) {
    HingeJoint2D joint = child.AddComponent<HingeJoint2D>();
    joint.connectedBody = connectRb;
    float anchorX = side == BanLeSide.TRAI ? -size+1 : size-1;
    float handX = side == BanLeSide.TRAI ? -0.28f : 0.28f;
    joint.anchor = new Vector2(anchorX + handX, y);
    joint.connectedAnchor = new Vector2(handX, y);
  }

  protected override void UpdateVisual() {
    base.UpdateVisual();
    if(this.transform.childCount <= 0)
      return;
    
    GameObject mainPlatform = this.transform.GetChild(0).gameObject;
    // Every tile must have at least one child, because GetChild(0) is read for each one.
    for (int i = 0; i < mainPlatform.transform.childCount; i++)
    {
      Transform child = mainPlatform.transform.GetChild(i);
      GameObject childObj = child.GetChild(0).gameObject;
      SpriteRenderer childSprite = childObj.GetComponent<SpriteRenderer>();
      // A second child under a tile is the BanLe piece Create parented there, so the tile's base
      // sprite object is destroyed and the piece gets the BanLe sprite.
      if(child.transform.childCount > 1) {
        Destroy(childSprite.gameObject);
        child.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = GameManager.GetSprite("BanLe");
      } else {
        childSprite.enabled = true;
        childSprite.sprite = GameManager.GetSprite(platformSpriteName);
      }
    }

    HingeJoint2D[] joints = this.transform.GetComponentsInChildren<HingeJoint2D>();
    foreach(HingeJoint2D joint in joints) {
      // Snaps hinges with |anchor.x| above 0.2 to a y of 0.199, -0.199 or 0 and mirrors x onto the
      // connected anchor; e.g. anchor (-0.5, 0.2) becomes (-0.5, 0.199), with connected anchor
      // (0.5, 0.199).
      if(Mathf.Abs(joint.anchor.x) > .2f) {
        if(!joint.gameObject.name.Contains("Trai") && !joint.gameObject.name.Contains("Phai")) {
          if(joint.anchor.y > .1f) {
            joint.anchor = new Vector2(joint.anchor.x, .199f);
            joint.connectedAnchor = new Vector2(-joint.anchor.x, .199f);
          } else if(joint.anchor.y < -.1f) {
            joint.anchor = new Vector2(joint.anchor.x, -.199f);
            joint.connectedAnchor = new Vector2(-joint.anchor.x, -.199f);
          } else {
            joint.anchor = new Vector2(joint.anchor.x, 0f);
            joint.connectedAnchor = new Vector2(-joint.anchor.x, 0f);
          }
        }
      }
      // Applies to every hinge, so the physics engine won't recompute connected anchors from body
      // positions.
      joint.autoConfigureConnectedAnchor = false;
    }
  }

  private void InitJointInRow(GameObject child, Rigidbody2D connectRb, float x, float y) {
    HingeJoint2D joint = child.AddComponent<HingeJoint2D>();
    Debug.Log(joint);
    joint.connectedBody = connectRb;
    joint.anchor = new Vector2(x, y);
    joint.connectedAnchor = new Vector2(-x, y);
  }
}
