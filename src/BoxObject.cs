/*
 * Adds an ErasableObject component to the tiling object once for each Collider2D it carries, run
 * from Init after the base class has cached spriteTiling.
 */
using UnityEngine;

public class BoxObject : ObjectBase
{
    public override void Init()
    {
        base.Init();
        Collider2D[] cols = spriteTiling.GetComponents<Collider2D>();
        foreach (var col in cols)
        {
            col.gameObject.AddComponent<ErasableObject>();
        }
    }

}
