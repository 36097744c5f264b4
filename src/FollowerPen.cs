/*
 * An empty behaviour that adds no state or logic to its object.
 */
using UnityEngine;

public class FollowerPen : MonoBehaviour
{
}
