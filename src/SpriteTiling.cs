/*
 * Stores tiling and block settings for a sprite object and, each frame, destroys the object once
 * it sits more than 20 world units left of the main camera; OnStart is an empty overridable hook.
 */
using UnityEngine;

public class SpriteTiling : MonoBehaviour {
	
	public BlockType blockType;
	public MaterialType materialType;
	
	public bool repositionSquares  = true;
	public Vector2 tileSize  = new Vector2(1f,1f); // dimentions of the tile 
	
	public float cellSize =1.0f; // size of the cells in the grid
	
	public bool lockPosition = false;
	
	public bool hasRenderer = false;
	public bool flipHorizontal  = false;
	public bool flipVertical  = false;
	public bool replaceRenderer  = false;
	
	public Vector3 localPosition;
	
	
	public virtual void OnStart() {
	  
	}
	
	void Update()
   {
      // screen pos...
      float screenPos = (transform.position.x - Camera.main.transform.position.x);
      // The value is a world-unit x offset and a main camera must exist; e.g. x=5 with the camera
      // at 30 gives -25, so the object is destroyed.
      if (screenPos < -20.0f) {
         Destroy(gameObject);//那麽移除瞭它
      }
   }
	
}
