using UnityEngine;

public class JumpTriggerBox : MonoBehaviour
{
    public float force;
    public float vX;

    void OnTriggerEnter2D(Collider2D col)
    {
        // Trigger messages reach a disabled behaviour too; BapBenh disables the boxes to turn them off.
        if (!enabled)
        {
            return;
        }
        Character ch = col.GetComponent<Character>();
        if (ch == null)
        {
            return;
        }
        ch.rb.velocity = new Vector2(vX, 0);
        ch.rb.AddForce(Vector2.up * force);
        NGUITools.PlaySound(GameManager.instance.jumpTriggerSound);
    }
}
