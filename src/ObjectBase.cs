/*
 * Base for level objects: Start caches the SpriteTiling component and then calls Init, so
 * spriteTiling is already set when subclass overrides run.
 */
using UnityEngine;

public class ObjectBase : MonoBehaviour
{
    protected SpriteTiling spriteTiling;

    public virtual void Start()
    {
        spriteTiling = GetComponent<SpriteTiling>();
        Init();
    }

    public virtual void Init()
    {

    }
}
