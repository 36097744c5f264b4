/*
 * Turns every collider on this object and its children into a damage source by adding
 * DamageTrigger to each collider's game object during Init.
 */
using UnityEngine;

public class TamChongObject : ObjectBase
{
    public override void Init()
    {
        base.Init();
        Collider2D[] cols = GetComponentsInChildren<Collider2D>();
        foreach (var col in cols)
        {
            col.gameObject.AddComponent<DamageTrigger>();
        }
    }
}
