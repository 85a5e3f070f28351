/*
 * Moves the "_MaskTex" texture offset each frame by the hero's position relative to the camera, so
 * the mask tracks the hero.
 */
using UnityEngine;

public class Mask : MonoBehaviour {
	
	public SpriteRenderer spriteRender;
	
	public Transform hero;
	
	public Transform camera;
	
	bool tiling_add;
	
	float len;
	float hei = -1440f;
	
	
	// Use this for initialization
	void Start () {
		// The width span scales the height span by the screen aspect; a 16:9 screen gives -2560.
		len = -1440f * Screen.width / Screen.height;
	}
	
	// Update is called once per frame
	void Update () {
		
		
		Vector2 voffset = new Vector2((hero.localPosition.x - camera.localPosition.x) / len, (hero.localPosition.y - camera.localPosition.y) / hei);
		print (voffset);
		spriteRender.material.SetTextureOffset("_MaskTex",voffset);
		
	}
}
