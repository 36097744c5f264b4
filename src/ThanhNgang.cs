/*
 * Builds a horizontal platform of size tiles from the ThanhNgangTile prefab, choosing one of two
 * layouts in Create. Non-erasable platforms without multiChild become one rigid body whose
 * per-tile sprite squares each hold a small body hinged to it. Otherwise sizeHeight rows are
 * stacked, neighbours in a row are linked by three hinges, and each tile is linked by two to the
 * tile above. Sprites are named prefix_suffix with an L, Main or R suffix by tile position.
 * UpdateVisual re-picks sprites from the current erasable and kinematic state, drops duplicate
 * hinges and, for a single child, snaps hinge heights.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThanhNgang : GameObjectBase {
	/// <summary>
	/// Sprite names are built as prefix_suffix from these parts, e.g. Platform_Static with L gives
	/// Platform_Static_L.
	/// </summary>
	private const string ThanhXoaDong = "Platform";
	private const string ThanhXoaTinh = "Platform_Static";
	private const string ThanhBapBenh = "Platform_Dynamic";
	private const string ThanhKhongXoaDong = "Platform_Sat_Dynamic";
	private const string ThanhKhongXoaTinh = "Platform_Sat";
	private const string ThangMay = "Platform_ThangMay";
	private const string Trai = "L";
	private const string Giua = "Main";
	private const string Phai = "R";
    public int size;
    public int sizeHeight = 1;
    /// <summary>
    /// fixPosition makes tile bodies kinematic and selects the static sprite prefixes.
    /// </summary>
    public bool fixPosition;
    public bool multiChild;
    /// <summary>
    /// Height of one tile collider, read from the first tile built; it spaces the rows and offsets
    /// the vertical hinges.
    /// </summary>
    private float sizeBoxY;
    /// <summary>
    /// Collects the hinges made by InitJoint2Row and InitJointInRow; the stack hinges of the
    /// single-body layout are not added.
    /// </summary>
    public List<HingeJoint2D> joints = new List<HingeJoint2D>();

    private List<GameObject> listThanh;
	public override void Create() {
		base.Create();
        // NONE_ERASE without multiChild yields one rigid body rather than hinged tiles.
        if(material == MaterialType.NONE_ERASE && !multiChild)
        {
            CreateThanhNonErase();
            return;
        }

        listThanh = new List<GameObject>();
        for(int i = 0; i < sizeHeight; i++)
        {
            GameObject thanh = new GameObject();
            thanh.name = string.Format("Thanh{0}", i+1);
            thanh.transform.parent = transform;
            thanh.transform.localScale = Vector3.one;
            // Row i sits i tile heights down; sizeBoxY is still 0 for the first row and is set
            // while that row is built, before row 2 is placed.
            thanh.transform.localPosition = new Vector3(0, -i * sizeBoxY, 0);
            Create1Row(thanh);
            listThanh.Add(thanh);
        }

        // Vertical hinges are added only after all rows exist, because each row links to the one
        // above it.
        InitJoints();
    }

    public void CreateThanhNonErase()
    {
        tilePref = Resources.Load("ObjectTiles/ThanhNgangTile") as GameObject;
        GameObject go = GameObject.Instantiate(tilePref);
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        
        ErasableObject eo = go.GetComponent<ErasableObject>();
        eo.enabled = false;

        BoxCollider2D boxCollider = go.GetComponent<BoxCollider2D>();
        // Stretches the prefab collider to cover size tiles and shifts it by half the new width:
        // width 1 and size 4 give width 4 and offset (2,0), spanning 0..4, which the squares at
        // 0.5, 1.5, 2.5 and 3.5 fill.
        boxCollider.size = new Vector2(boxCollider.size.x * size, boxCollider.size.y);
        boxCollider.offset = new Vector2(boxCollider.size.x / 2f, 0f);

        Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
        rb.isKinematic = fixPosition;

        Vector3 offset = new Vector3(.5f, 0, 0);
        // The first SpriteRenderer under the instance is a template that is cloned once per tile
        // and destroyed afterwards.
        GameObject squareSample = go.GetComponentInChildren<SpriteRenderer>().gameObject;
        for (int i = 0; i < size; i++)
        {
            // With size 1 the single tile gets L, because the first test wins.
            string suffix = i == 0 ? Trai : i == size - 1 ? Phai : Giua;
            string prefix = fixPosition ? ThanhKhongXoaTinh : ThanhKhongXoaDong;
            if (GetComponent<ThangMayObject>() != null)
            {
                prefix = ThangMay;
            }
            string code = string.Format("{0}_{1}", prefix, suffix);

            GameObject squareOfSize = GameObject.Instantiate(squareSample);
            squareOfSize.name = string.Format("square{0}", i + 1);
            squareOfSize.transform.parent = go.transform;
            squareOfSize.transform.localScale = Vector3.one;
            squareOfSize.transform.localPosition = offset + Vector3.right * i;
            
            GameObject stackJoint = new GameObject();
            stackJoint.name = "stack";
            stackJoint.transform.parent = squareOfSize.transform;
            stackJoint.transform.localPosition = Vector3.zero;
            Rigidbody2D stackJointRb = stackJoint.AddComponent<Rigidbody2D>();
            stackJointRb.isKinematic = fixPosition;

            // Mass scales with size, e.g. size 4 gives 0.75.
            stackJointRb.mass = (size - 1f) / size;
            // Each square's stack body is pinned at its centre to the shared platform body.
            HingeJoint2D joint = stackJoint.AddComponent<HingeJoint2D>();
            joint.connectedBody = rb;
            joint.anchor = Vector2.zero;
            
            SpriteRenderer sr = squareOfSize.GetComponent<SpriteRenderer>();
            sr.sprite = GameObjectBase.LoadSprite(code);
        }
        // DestroyImmediate removes the template at once, so later child searches in this frame see
        // only the clones.
        DestroyImmediate(squareSample);
    }

    void InitJoints() {
        for(int i = 1; i < listThanh.Count; i++)
        {
            GameObject row = listThanh[i];
            GameObject upperRow = listThanh[i-1];
            for(int j = 0; j < row.transform.childCount; j++)
            {
                GameObject child = row.transform.GetChild(j).gameObject;
                // Rows have equal tile counts, so tile j links to tile j above; a tile whose upper
                // neighbour has no Rigidbody2D is skipped.
                Rigidbody2D connectRb = upperRow.transform.GetChild(j).GetComponent<Rigidbody2D>();
                if (connectRb == null)
                {
                    continue;
                }
                // Two hinges, at x=-0.5 and x=0.5, stop a tile from swinging about a single pin.
                InitJoint2Row(child, connectRb, -0.5f, .12f);
                InitJoint2Row(child, connectRb, 0.5f, .12f);
            }
        }
    }

  void InitJoint2Row(GameObject child, Rigidbody2D connectRb, float x, float y) {
    HingeJoint2D joint = child.AddComponent<HingeJoint2D>();
    Debug.Log(joint);
    joint.connectedBody = connectRb;
    // Offsets the connected anchor down by one row height: with sizeBoxY 1 and y 0.12, the upper
    // tile's point is at -0.88, which matches 0.12 above the centre of the tile one row lower.
    float connectY = -sizeBoxY + y;
    joint.anchor = new Vector2(x, y);
    joint.connectedAnchor = new Vector2(x, connectY);
    joints.Add(joint);
  }

    private void Create1Row(GameObject obj = null)
    {
        obj = obj == null ? this.gameObject : obj;
        tilePref = Resources.Load("ObjectTiles/ThanhNgangTile") as GameObject;
		for (int i = 0; i < size; i++) {
			string position = i == 0 ? Trai : i == size - 1 ? Phai : Giua;
			string code = string.Empty;
			
			GameObject go = GameObject.Instantiate(tilePref);
			go.transform.parent = obj.transform;
			
			BoxCollider2D boxCollider = go.GetComponent<BoxCollider2D>();
            // Only the first collider sets sizeBoxY, so every tile is taken to share its height.
            if(sizeBoxY == 0)
                sizeBoxY = boxCollider.size.y;
			// Places tile centres so the row's top-left corner is at the parent origin: width 1,
			// height 0.5 and i=2 give (2.5, -0.25).
			go.transform.localPosition = new Vector3(boxCollider.size.x / 2f, -boxCollider.size.y/2f, 0) + Vector3.right * boxCollider.size.x * i;
			
			if(fixPosition)
				go.GetComponent<Rigidbody2D>().isKinematic = true;
			
			ErasableObject eo = go.GetComponent<ErasableObject>();

            // A parent whose name contains BapBenh takes priority: the dynamic sprite prefix is
            // used regardless of fixPosition, and the tile is erasable unless the material is
            // NONE_ERASE.
            if (this.transform.parent != null && this.transform.parent.name.Contains("BapBenh"))
            {
                eo.enabled = material == MaterialType.NONE_ERASE ? false : true;
                code = string.Format("{0}_{1}", ThanhBapBenh, position);
            }
            else if (material == MaterialType.NONE_ERASE) {
				eo.enabled = false;
				code = fixPosition ? string.Format("{0}_{1}", ThanhKhongXoaTinh, position) : string.Format("{0}_{1}", ThanhKhongXoaDong, position);
			} else {
				eo.enabled = true;
				code = fixPosition ? string.Format("{0}_{1}", ThanhXoaTinh, position) : string.Format("{0}_{1}", ThanhXoaDong, position);
			}
			
			SpriteRenderer sr = go.GetComponentInChildren<SpriteRenderer>();
			sr.sprite = GameManager.GetSprite(code);
			InitJointsInRow(obj);
		}
	}

	private void InitJointsInRow(GameObject obj) {
		Rigidbody2D connectRb = null;
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            Debug.Log(i);
            GameObject child = obj.transform.GetChild(i).gameObject;
			// The first tile gets no hinge and only becomes the body the next tile hinges to.
			if (i > 0) {
                InitJointInRow(child, connectRb, -.2f);
                InitJointInRow(child, connectRb, 0);
                InitJointInRow(child, connectRb, .2f);
				connectRb = child.GetComponent<Rigidbody2D>();
			} else {
				connectRb = child.GetComponent<Rigidbody2D>();
			}
		}
	}
	
	/// <summary>
	/// Joins x -0.5 on the tile to x 0.5 on its left neighbour at height y, which with one-unit
	/// tiles is their shared edge; three heights per pair keep the neighbours from pivoting about
	/// one point.
	/// </summary>
	private void InitJointInRow(GameObject child, Rigidbody2D connectRb, float y) {
		HingeJoint2D joint = child.AddComponent<HingeJoint2D>();
		Debug.Log(joint);
		joint.connectedBody = connectRb;
        joint.anchor = new Vector2(-.5f, y);
        joint.connectedAnchor = new Vector2(.5f, y);
        joints.Add(joint);
    }

    protected override void UpdateVisual()
    {
		base.UpdateVisual();
		
		// thanhCoTheXoa stays true only when no ErasableObject below is enabled; that case gets
		// the non-erasable Sat sprites.
		bool thanhCoTheXoa = true;
		bool thanhCoDinh = false;
		
		ErasableObject[] eos = GetComponentsInChildren<ErasableObject>();
		foreach(ErasableObject eo in eos) {
			if(eo.enabled) {
				thanhCoTheXoa = false;
				break;
			}
		}
		
		Rigidbody2D[] rbs = GetComponentsInChildren<Rigidbody2D>();
		foreach(Rigidbody2D rb in rbs) {
			if(rb.isKinematic) {
				thanhCoDinh = true;
				break;
			}
		}

		if(thanhCoTheXoa) {
			if(transform.childCount <= 0) return;
            if (gameObject.GetComponent<ThangMayObject>() != null)
                return;
			string prefix = thanhCoDinh ? ThanhKhongXoaTinh : ThanhKhongXoaDong;
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                SpriteRenderer[] subChild = child.GetComponentsInChildren<SpriteRenderer>();
                if(subChild.Length == 1 && thanhCoDinh)
                {
                    subChild[0].sprite = GameManager.GetSprite("Platform_Sat_single");
                    continue;
                }
                for (int j = 0; j < subChild.Length; j++)
                {
                    // The last index is compared against child.childCount, so three tiles give L,
                    // Main, R.
                    string suffix = j == 0 ? Trai : j == child.childCount - 1 ? Phai : Giua;
                    SpriteRenderer sr = subChild[j];
                    sr.sprite = GameManager.GetSprite(string.Format("{0}_{1}", prefix, suffix));
                }
            }
		} else {
			if(transform.childCount <= 0) return;
            // Platforms under a BapBenh parent or carrying ThanhBanLe are left unchanged here.
            if (transform.parent != null && transform.parent.name.Contains("BapBenh")
                || this.GetComponent<ThanhBanLe>() != null)
                return;
            string prefix = thanhCoDinh ? ThanhXoaTinh : ThanhXoaDong;
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                SpriteRenderer[] subChild = child.GetComponentsInChildren<SpriteRenderer>();
                if (subChild.Length == 1)
                {
                    if(thanhCoDinh)
                        subChild[0].sprite = GameManager.GetSprite("Platform_Static_single");
                    else
                        subChild[0].sprite = GameManager.GetSprite("Platform_single");
                    continue;
                }
                for (int j = 0; j < subChild.Length; j++)
                {
                    string suffix = j == 0 ? Trai : j == child.childCount - 1 ? Phai : Giua;
                    SpriteRenderer sr = subChild[j].GetComponent<SpriteRenderer>();
                    sr.sprite = GameManager.GetSprite(string.Format("{0}_{1}", prefix, suffix));
                }
            }
        }

        HingeJoint2D[] joints = this.transform.GetComponentsInChildren<HingeJoint2D>();
        List<HingeJoint2D> check = new List<HingeJoint2D>();
        foreach(HingeJoint2D joint in joints)
        {
            // A hinge counts as a duplicate when an earlier one shares its connected body, anchor
            // and connected anchor (Vector2 == compares approximately); Destroy removes it at the
            // end of the frame.
            if (check.Exists(x => x.connectedBody == joint.connectedBody && x.anchor == joint.anchor && joint.connectedAnchor == x.connectedAnchor))
            {
                Destroy(joint);
                continue;
            } else
            {
                check.Add(joint);
            }
        }


        // Height snapping runs only when this object has a single child, such as one row or the
        // single-body platform.
        if (this.transform.childCount > 1)
            return;
        joints = this.transform.GetComponentsInChildren<HingeJoint2D>();
        foreach(HingeJoint2D joint in joints) {
			// Same snapping as in ThanhBanLe: |anchor.x| above 0.2 sets y to 0.199, -0.199 or 0
			// and mirrors x onto the connected anchor, so the in-row hinge (-0.5, -0.2) becomes
			// (-0.5, -0.199) with (0.5, -0.199).
			if(Mathf.Abs(joint.anchor.x) > .2f) {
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
			joint.autoConfigureConnectedAnchor = false;
		}
	}
}
