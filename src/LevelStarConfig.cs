using UnityEngine;

/// <summary>
/// Per-level data holder; MinEraseCount is read by other scripts.
/// </summary>
public class LevelStarConfig : MonoBehaviour {
    public int MinEraseCount;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
