/*
 * Collectible star. Its animator's idle trigger fires every 2 seconds. When a Character enters its
 * trigger, the star reports the pickup to GameManager, plays the gone animation and shows its fly
 * particle if one is assigned.
 */
using UnityEngine;

public class StarObject : MonoBehaviour
{
    const int SCORE_ADD = 1;
    Animator animator;
    public GameObject flyParcticle;
    float time;
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        // time is reset to 0 rather than reduced by 2, so any time beyond 2 s is dropped.
        time += Time.deltaTime;
        if (time >= 2)
        {
            animator.SetTrigger("idle");
            time = 0;
        }
    }

    public void OnTriggerEnter2D(Collider2D col)
    {
        Character ch = col.GetComponent<Character>();
        if (ch != null)
        {
            GameManager.instance.OnCharacterPickStar(gameObject);
            animator.SetTrigger("gone");

            if (flyParcticle != null)
            {
                flyParcticle.SetActive(true);
            }
        }
    }
}
