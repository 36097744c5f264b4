/*
 * Builds a hanging rope at startup. It spawns length tiles from tilePref below startObject, hinges
 * each tile to the body before it, and finally hinges endObject to the last tile. The chain is
 * threaded through connectBody, which starts as startObject's Rigidbody2D and becomes each new
 * tile's body in turn.
 */
using UnityEngine;

public class RopeObject : MonoBehaviour
{
    public float tileLength;
    public int length;
    public GameObject startObject;
    public GameObject endObject;
    public GameObject tilePref;

    private Rigidbody2D connectBody;

    // Use this for initialization
    void Start()
    {
        connectBody = startObject.GetComponent<Rigidbody2D>();
        for (int i = 0; i < length; i++)
        {
            connectBody = InitRopeTile(connectBody, i);
        }

        // endObject must already carry a HingeJoint2D and a RopeTile. With length 0, it connects
        // straight to startObject.
        HingeJoint2D joint = endObject.GetComponent<HingeJoint2D>();
        joint.GetComponent<RopeTile>().toObject = connectBody.gameObject;
        joint.connectedBody = connectBody;
    }

    private Rigidbody2D InitRopeTile(Rigidbody2D connectBody, int index)
    {
        GameObject tileObj = Instantiate(tilePref);
        tileObj.transform.parent = transform;
        // Tiles are spaced tileLength apart straight down in local space. With tileLength 0.5,
        // tile 0 sits 0.5 below the start and tile 2 sits 1.5 below it. The anchor set tileLength
        // above the tile's origin reaches up to the previous link.
        tileObj.transform.localPosition = startObject.transform.localPosition + Vector3.down * tileLength * (index + 1);

        HingeJoint2D joint = tileObj.GetComponent<HingeJoint2D>();
        joint.connectedBody = connectBody;
        joint.anchor = new Vector2(0, tileLength);
        // toObject points back up the chain, and RopeTile draws its line toward it.
        tileObj.GetComponent<RopeTile>().toObject = connectBody.gameObject;
        return tileObj.GetComponent<Rigidbody2D>();
    }
    // Update is called once per frame
    void Update()
    {

    }
}
