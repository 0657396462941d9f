/*
 * Composites an overlay texture over the center of a copy of a background texture, pixel by pixel;
 * Start and OnGUI do nothing.
 */
using UnityEngine;

public class GUITextRelocate : MonoBehaviour {
	
	public Texture2D BaseTex;
	public Texture2D MaskTexture;
	
	
	// Use this for initialization
	void Start () {
	}
	
	
	void OnGUI () {
	}
	
	
	private Texture2D combineTexture(Texture2D bg, Texture2D Overlay)
  {
    Texture2D ret = new Texture2D(bg.width, bg.height, TextureFormat.ARGB32, false);
    // Offset that centers the overlay, e.g. a 100x100 background and a 40x20 overlay give (30,
    // 40).
    Vector2 bgCenterPoint = new Vector2(ret.width - Overlay.width, ret.height - Overlay.height) / 2;

    ret.SetPixels(bg.GetPixels());
    for (int y = 0; y < Overlay.height; ++y)
    {
      for (int x = 0; x < Overlay.width; ++x)
      {
        // Overlay weighted by its alpha, plus the background below weighted by one minus that
        // result.
        Color overlayColor = Overlay.GetPixel(x, y) * Overlay.GetPixel(x, y).a;

        Color finalColor = ret.GetPixel(x + (int)bgCenterPoint.x, y + (int)bgCenterPoint.y) * (1 - overlayColor.a);
        ret.SetPixel(x + (int)bgCenterPoint.x, y + (int)bgCenterPoint.y, finalColor + overlayColor);
      }
    }
    ret.Apply();
    return ret;
  }
}
