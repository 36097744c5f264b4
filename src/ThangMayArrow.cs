using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A column of arrow marks, one a unit, over the path a lift will rise.
/// </summary>
public class ThangMayArrow : MonoBehaviour
{
    private List<GameObject> marks = new List<GameObject>();

    public void Init(float distance)
    {
        for (int i = 0; i < distance; i++)
        {
            GameObject mark = new GameObject("arrow" + i);
            mark.transform.parent = transform;
            mark.transform.position = transform.position + Vector3.up * i;
            mark.AddComponent<SpriteRenderer>().sprite = GameManager.GetSprite("ThangMay_arrow");
            marks.Add(mark);
        }
    }

    /// <summary>
    /// Removes the marks at or below the lift's top.
    /// </summary>
    public void DeleteArrow(Vector3 liftPos)
    {
        for (int i = marks.Count - 1; i >= 0; i--)
        {
            if (marks[i].transform.position.y <= liftPos.y)
            {
                Destroy(marks[i]);
                marks.RemoveAt(i);
            }
        }
    }
}
