/*
 * Kills any Character whose collider enters this trigger.
 */
using UnityEngine;

public class DamageTrigger : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D col)
    {
        Character ch = col.GetComponent<Character>();
        if (ch != null)
        {
            ch.SetDie();
        }
    }
}
