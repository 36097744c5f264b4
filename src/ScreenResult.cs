/*
 * Activates the result board, shows star stars and labels it with GameManager's current level.
 */
using UnityEngine;

public class ScreenResult : MonoBehaviour
{
    public StarGroup starGroup;
    public UILabel levelText;

    public void Show(int level, bool win, int star)
    {
        gameObject.SetActive(true);
        starGroup.star = star;
        levelText.text = GameManager.GetCurrentLevel();
    }
}
