/*
 * Draws and maintains one rope segment. Each frame it stretches a line from fromObject to
 * toObject, resizes any box collider to that span, and detaches the tile when its hinge loses the
 * body it hung from. fromObject has to be assigned before Update runs. toObject is set by
 * RopeObject and falls back to fromObject when missing.
 */
using UnityEngine;

public class RopeTile : MonoBehaviour
{
    public LineRenderer lineRenderer;
    public GameObject toObject;
    public GameObject fromObject;
    // Use this for initialization
    void Start()
    {
        // A sorting order of -1 draws the line behind sprites that use the default order 0.
        lineRenderer.sortingOrder = -1;
    }


    // Update is called once per frame
    void Update()
    {
        lineRenderer.SetPosition(0, fromObject.transform.position);
        // A null toObject, including one whose object has been destroyed, is replaced by
        // fromObject, which collapses the line to a point.
        if (toObject == null)
        {
            toObject = fromObject;
        }
        lineRenderer.SetPosition(1, toObject.transform.position);
        lineRenderer.SetWidth(0.08f, 0.08f);

        float dx = Mathf.Abs(fromObject.transform.position.x - toObject.transform.position.x);
        float dy = Mathf.Abs(fromObject.transform.position.y - toObject.transform.position.y);

        if (GetComponent<BoxCollider2D>() != null)
        {
            // The offset is half the local delta, which centers the box between the two ends. The
            // width is fixed at 0.1, and the height follows the vertical world gap dy.
            GetComponent<BoxCollider2D>().offset = new Vector2(toObject.transform.localPosition.x - fromObject.transform.localPosition.x, toObject.transform.localPosition.y - fromObject.transform.localPosition.y) / 2;
            GetComponent<BoxCollider2D>().size = new Vector2(0.1f, dy);
        }

        if (GetComponent<EdgeCollider2D>() != null)
        {
            // An edge collider is reset to a unit segment along local x every frame.
            GetComponent<EdgeCollider2D>().points = new Vector2[] { Vector2.zero, Vector2.right };
        }

        HingeJoint2D hinge = GetComponent<HingeJoint2D>();
        // Once the connected body has been destroyed, the hinge is removed and the tile gets a
        // single push of 100 along +x. Because the hinge is gone, this happens only once.
        if (hinge != null && hinge.connectedBody == null)
        {
            gameObject.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 100);
            Destroy(hinge);
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.black;
        Gizmos.DrawLine(fromObject.transform.position, toObject.transform.position);
    }
}
