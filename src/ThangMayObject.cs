/*
 * Platform that rises once a Character touches its trigger. FixedUpdate moves it up at speed after
 * a short delay until it has climbed distance above its start. Start sizes the box collider to the
 * number of tiles under the first child and spawns two arrow markers at its ends. Update passes
 * the platform's position to both arrows every frame.
 */
using UnityEngine;

public class ThangMayObject : MonoBehaviour
{
    public float speed;
    public int direction;
    public float distance;

    /// <summary>
    /// maxY is the start height plus distance, and movement is stopped against it.
    /// </summary>
    private float maxY;
    private float minY;

    /// <summary>
    /// The delay is counted down only while the platform is enabled and is never restored.
    /// </summary>
    public float delayTime = 0.05f;
    private ThangMayArrow arrow1;
    private ThangMayArrow arrow2;
    // Use this for initialization

    private bool isEnable = false;
    void Start()
    {
        minY = transform.position.y;
        maxY = transform.position.y + distance;

        GameObject childTile = transform.GetChild(0).gameObject;
        BoxCollider2D boxCol = GetComponent<BoxCollider2D>();
        int childCount = childTile.transform.childCount;
        // The child count of the tile row gives its width in units. With 4 tiles, the box is 3.6
        // wide and centered 2 units along x.
        boxCol.size = new Vector2(childCount - 0.4f, boxCol.size.y);
        boxCol.offset = new Vector2(childCount / 2f, boxCol.offset.y);

        var arrow = Instantiate(Resources.Load("ObjectTiles/ThangMayArrow")) as GameObject;
        // Each arrow sits half a unit up and half a unit in from its end, so with 4 tiles the
        // arrows are at x + 0.5 and x + 3.5. They are not parented to the platform.
        arrow.transform.position = new Vector3(transform.position.x + 0.5f, transform.position.y + 0.5f, 0);
        arrow1 = arrow.GetComponent<ThangMayArrow>();
        arrow1.Init(distance);

        arrow = Instantiate(Resources.Load("ObjectTiles/ThangMayArrow")) as GameObject;
        arrow.transform.position = new Vector3(transform.position.x + childTile.transform.childCount - 0.5f, transform.position.y + 0.5f, 0);
        arrow2 = arrow.GetComponent<ThangMayArrow>();
        arrow2.Init(distance);
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        Character ch = collider.GetComponent<Character>();
        if (ch != null)
        {
            isEnable = true;
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
    }

    // Update is called once per frame
    void Update()
    {
        // The arrows are separate objects, so the current platform position is handed to them each
        // frame.
        arrow1.DeleteArrow(transform.position);
        arrow2.DeleteArrow(transform.position);
    }

    void FixedUpdate()
    {
        // Rising ignores direction and always goes up, so it stops at maxY whatever the direction.
        if (transform.position.y >= maxY)
        {
            isEnable = false;
        }

        if (isEnable)
        {
            if (delayTime > 0)
            {
                // With the default 0.02 s step, 0.05 becomes 0.03, then 0.01, then -0.01, so
                // movement starts on the fourth enabled step.
                delayTime -= Time.fixedDeltaTime;
            }
            else
            {
                // Moves the transform directly. It can pass maxY by up to one step before the
                // check above stops it.
                transform.position += speed * Vector3.up * Time.fixedDeltaTime;
            }
        }
    }

    /// <summary>
    /// Sets a Rigidbody2D velocity of speed times direction. This is the only place in the class
    /// where direction is used.
    /// </summary>
    void StartMove()
    {
        GetComponent<Rigidbody2D>().velocity = new Vector2(0, speed * direction);

    }
}
