using UnityEngine;

/// <summary>
/// Base of the level objects: Create builds the tiles in the editor, UpdateVisual dresses them on
/// Start.
/// </summary>
public class GameObjectBase : MonoBehaviour
{
    protected GameObject tilePref;
    public MaterialType material;

    void Start()
    {
        UpdateVisual();
    }

    public virtual void Create()
    {
    }

    protected virtual void UpdateVisual()
    {
    }

    public static Sprite LoadSprite(string name)
    {
        return GameManager.GetSprite(name);
    }
}
