/*
 * Turns a sprite into a faint spinning gear: Start sets the sprite to quarter opacity and then
 * adds a looping rotation tween around the Z axis.
 */
using UnityEngine;

public class GearParticleObject : MonoBehaviour
{
    public float time1Vong;
    public bool chieuDongHo;
    // Use this for initialization
    void Start()
    {
        SpriteRenderer sr = this.GetComponent<SpriteRenderer>();
        sr.color = new Color(1, 1, 1, 0.25f);
        AddTweenRotate();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// One full turn takes time1Vong seconds. chieuDongHo makes the sweep run from 360 down to 0
    /// degrees, and otherwise it runs from 0 up to 360. Each call adds another TweenRotation
    /// component.
    /// </summary>
    public void AddTweenRotate()
    {
        TweenRotation tween = gameObject.AddComponent<TweenRotation>();
        tween.style = UITweener.Style.Loop;
        if(chieuDongHo)
        {
            tween.from = new Vector3(0, 0, 360);
            tween.to = new Vector3(0, 0, 0);
        }
        else
        {
            tween.from = new Vector3(0, 0, 0);
            tween.to = new Vector3(0, 0, 360); 
        }
        tween.duration = time1Vong;
        tween.PlayForward();
    }
}
