/*
 * Skins the bomb and splits its collision into a solid root circle and a trigger child that
 * carries any erase behaviour. When that trigger child is erased, its callback calls Explosion.
 * Explosion plays a sound, spawns an effect and then acts on every collider within radius 2 of the
 * bomb: it erases, kills or destroys each one, skipping colliders filtered by name, by parent or
 * by component.
 */
using UnityEngine;
using Network.Share.Protocol;

public class BombPref : MonoBehaviour
{
    float explosionRadius = 2;

    void Start()
    {
        UpdateVisual();
	}

    private void UpdateVisual()
    {
        Transform square = transform.FindChild("square0x0");
        square.GetComponent<SpriteRenderer>().sprite = GameManager.GetSprite("boom");

        //Kip no
        GameObject kipNoObject = new GameObject("kipno_visual");
        kipNoObject.transform.parent = square;
        kipNoObject.transform.localScale = Vector3.one;
        // Uses the same -0.06 offset as both circle colliders below, so the kip_no sprite lines up
        // with the hit area.
        kipNoObject.transform.localPosition = new Vector3(0, -0.06f, 0);

        SpriteRenderer swRenderer = kipNoObject.AddComponent<SpriteRenderer>();
        swRenderer.material = GameManager.instance.spriteModeMat;
        // Order 2 draws the kip_no sprite over the bomb sprite.
        swRenderer.sortingOrder = 2;
        swRenderer.sprite = GameManager.GetSprite("kip_no");

        GameObject bombColl = new GameObject("bomb_col2D");
        bombColl.transform.parent = transform;
        bombColl.transform.localScale = Vector3.one;
        bombColl.transform.localPosition = Vector3.zero;
        // A trigger copy of the root circle, with the same radius and offset, which serves as the
        // erase target.
        CircleCollider2D coll = bombColl.AddComponent<CircleCollider2D>();
        coll.offset = new Vector3(0f, -0.06f, 0f);
        coll.radius = 0.45f;
        coll.isTrigger = true;

        // Only an erasable bomb (Bomb.Create gave the root an ErasableObject) gets one here. The
        // callback runs before the trigger child is destroyed, so the explosion uses the bomb's
        // position.
        if (GetComponent<ErasableObject>() != null)
        {
            var col = NGUITools.AddMissingComponent<ErasableObject>(bombColl);
            col.OnEraseBeforeDestroyed = () => {
                Explosion();
            };
        }

        // The root's ErasableObject is removed at once so only the trigger child reacts to
        // erasing; the root collider below is made solid for physics.
        DestroyImmediate(GetComponent<ErasableObject>());
        GetComponent<CircleCollider2D>().offset = new Vector3(0f, -0.06f, 0f);
        GetComponent<CircleCollider2D>().radius = 0.45f;
        GetComponent<CircleCollider2D>().isTrigger = false;
    }

    void Update()
    {
	}

    void OnDestroy()
    {
    }

    void InitExplosion()
    {
        // Disabled particles skip only the visual effect; the sound and the damage in Explosion
        // still happen.
        if (GameData.instance != null && GameData.instance.disabledParticles)
        {
            return;
        }
        var source = Resources.Load<GameObject>("FX/Prefabs/Explosion");
        var expObj = GameObject.Instantiate(source);
        expObj.transform.position = transform.position;
        expObj.transform.localScale = Vector3.one;
    }

    public void Explosion()
    {
        NGUITools.PlaySound(GameManager.instance.bombExplosion);
        InitExplosion();
        Collider2D[] colls = Physics2D.OverlapCircleAll(transform.position, explosionRadius);
        foreach (var item in colls)
        {
            // These checks run in order and any match skips the collider: Bottom or Block names,
            // FollowerPen objects, the stack and bar names, start and finish markers, star names,
            // zombie-named colliders without a Zombie component, and children of a Floor parent.
            if (item.name.Contains("Bottom")|| item.name.Contains("Block"))
            {
                continue;
            }
            if (item.GetComponent<FollowerPen>() != null)
            {
                continue;
            }

            if (item.name == "Stack1" || item.name == "Stack2" || item.name == "thanh_ngang")
            {
                continue;
            }

            if (item.name.Contains("StartPosition") || item.name.Contains("FinishPosition"))
            {
                continue;
            }

            if (item.name.Contains("star") || item.name.Contains("Star"))
            {
                continue;
            }

            if (item.name.Contains("zombie") && item.GetComponent<Zombie>() == null)
            {
                continue;
            }

            if (item.transform.parent != null && item.transform.parent.name.Contains("Floor"))
            {
                continue;
            }

            // Enabled erasable objects are erased rather than destroyed, characters are killed
            // through SetDie, and anything else loses its whole GameObject.
            if (item.GetComponent<ErasableObject>() != null && item.GetComponent<ErasableObject>().isActiveAndEnabled)
            {
                if (item.GetComponent<ErasableObject>() != GetComponent<ErasableObject>())
                {
                    item.GetComponent<ErasableObject>().Erase();
                }
            }
            else if (item.GetComponent<Character>() != null )
            {
                item.GetComponent<Character>().SetDie();
            }
            else
            {
                Destroy(item.gameObject);
            }
        }
    }
}
