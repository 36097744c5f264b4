using UnityEngine;

/// <summary>
/// Restores the starting rotation every frame, so physics or parents cannot turn this object.
/// </summary>
public class FixedRotateObject : MonoBehaviour
{
    Quaternion rotate;
    // Use this for initialization
    void Start()
    {
        rotate = transform.rotation;
    }

    // Update is called once per frame
    void Update()
    {
        transform.rotation = rotate;
    }
}
