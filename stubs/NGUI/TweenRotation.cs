// Stand-in for NGUI's TweenRotation (written from its callers here): tweens the local euler angles.
using UnityEngine;

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localRotation = Quaternion.Euler(from + (to - from) * factor);
    }

    public override string Describe()
    {
        return base.Describe() + " from=" + from + " to=" + to;
    }
}
