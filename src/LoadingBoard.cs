using UnityEngine;

/// <summary>
/// UI root kept across scenes; popups hang under it.
/// </summary>
public class LoadingBoard : MonoBehaviour
{
    public static LoadingBoard instance;
    public GameObject board;

    void Awake()
    {
        // A scene loaded again brings its own copy; the first one stays.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void Hide()
    {
        board.SetActive(false);
    }
}
