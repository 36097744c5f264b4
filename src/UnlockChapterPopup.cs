/*
 * Builds a popup from the UnlockChapterPopup prefab under the LoadingBoard root and fills its
 * label with the localized star requirement; the close button destroys it.
 */
using UnityEngine;

public class UnlockChapterPopup : MonoBehaviour
{
    public UILabel text;

    public static GameObject Create(int index)
    {
        GameObject prefab = Resources.Load("Prefabs/UnlockChapterPopup") as GameObject;
        GameObject obj = Instantiate(prefab);
        // As a child of LoadingBoard, the popup is kept when scenes load, like the root itself.
        obj.transform.parent = LoadingBoard.instance.transform;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;

        // index must be in range for STAR_UNLOCK_CHAPTER, and its value replaces {0} in the
        // localized text.
        obj.GetComponent<UnlockChapterPopup>().text.text = string.Format(Localization.Get("require_star_unlock"), GameDataConst.STAR_UNLOCK_CHAPTER[index]);
        return obj;
    }

    public void OnCloseBtnClick()
    {
        Destroy(gameObject);
    }
}
