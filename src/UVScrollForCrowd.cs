/*
 * Animates a crowd by moving the `_MainTex` offset and scale across a grid of sprite-sheet frames
 * at `framesPerSecond`. The cycle restarts once `spriteCount` frames have passed.
 */
using UnityEngine;

public class UVScrollForCrowd : MonoBehaviour
{

	public Material              spriteSheetMaterial;
  
	public int                   spriteCount;
	public int                   uvAnimationTileX;
	public int                   uvAnimationTileY;
    public int                   framesPerSecond;
    private float                startTime;

	private float                uIndex;
	private float                vIndex;
	private Vector2              offset;
	private Vector2              size;


	void Update(){
		float time = (Time.time - startTime) * framesPerSecond;
		 if (time >= spriteCount) { startTime = Time.time; time = 0; }
		if (time <= spriteCount)
		{

			// Example with a 4×2 grid, 10 fps and 8 sprites: at 0.35 s, time is 3.5, so u = 3 and
			// v = 0. The size is (0.25, 0.5) and the offset is (0.75, 0.5). Rows count down from
			// the top.
			time = time % (uvAnimationTileX * uvAnimationTileY);
			size = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);

			uIndex  = Mathf.Floor(time % uvAnimationTileX);
			vIndex  = Mathf.Floor(time / uvAnimationTileX);

			offset    = new Vector2(uIndex * size.x, 1 - size.y - vIndex * size.y);
			spriteSheetMaterial.SetTextureOffset("_MainTex", offset);
            spriteSheetMaterial.SetTextureScale("_MainTex", size);
        }
    }

}
