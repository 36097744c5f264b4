/*
 * Runs the character at a fixed horizontal speed once the game starts; touching FinishPosition
 * stops it with a win, and SetDie stops it with a loss.
 */
using UnityEngine;

public class Character : MonoBehaviour
{
    public Rigidbody2D rb;
    public float speed = 2;

    private bool dead;
    private bool finished;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        if (!GameManager.started || dead || finished)
        {
            return;
        }
        // Only x is set, so the vertical velocity from gravity and jump forces carries on.
        rb.velocity = new Vector2(speed, rb.velocity.y);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (dead || finished || col.name != "FinishPosition")
        {
            return;
        }
        finished = true;
        rb.velocity = new Vector2(0, rb.velocity.y);
        GameManager.instance.ShowResultBoard(true);
    }

    public void SetDie()
    {
        if (dead)
        {
            return;
        }
        dead = true;
        rb.velocity = Vector2.zero;
        GameManager.instance.ShowResultBoard(false);
    }
}
