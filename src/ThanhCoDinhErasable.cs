/*
 * Makes every collider on this object and its children erasable by adding ErasableObject to each
 * collider's game object during Init.
 */
using UnityEngine;

public class ThanhCoDinhErasable : ObjectBase
{
    public override void Init()
    {
        base.Init();
        Collider2D[] cols = GetComponentsInChildren<Collider2D>();
        foreach (var col in cols)
        {
            col.gameObject.AddComponent<ErasableObject>();
        }
    }
}
