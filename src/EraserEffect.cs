/*
 * Starts the attached particle system and destroys the object lifetime seconds later.
 */
using UnityEngine;

public class EraserEffect : MonoBehaviour
{
    public SpriteRenderer spriteRen;
    public float lifetime = 1;

    public void InitParticles()
    {
        GetComponent<ParticleSystem>().Play();
        Destroy(gameObject, lifetime);
    }
}
