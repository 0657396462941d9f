/*
 * Draws the top bar on each OnGUI pass with immediate-mode textures: energy, gold and gem blocks,
 * left to right from (300, 15). Each draw method lays out a bar, an icon overhanging its left end
 * and a plus sign at its right end. It then returns where the next block may start.
 */
using UnityEngine;

public class TopBarGUI : MonoBehaviour {
	public GUISkin skin;
	public GUIStyle topBarLabel;
	public Texture2D coin;
	public Texture2D mass;
	public Texture2D gem;
	public Texture2D energy;
	public Texture2D barshort;
	public Texture2D barlong;
	public Texture2D plus;

	// Use this for initialization
	void Start () {
		// guiText is the attached GUIText component; without one this line throws.
		guiText.transform.position = Vector3.zero;
	}
	
	void OnGUI () {

		float padding = 10.0f;
		Vector2 energyStart = 
			drawEnergy (new Vector2 (300, 15));
		// Worked layout: energy ends at 300 + 60 + 26 = 386, so gold starts at 396 and ends at 396
		// + 102.4 + 26 = 524.4, and gem starts at 534.4.
		energyStart.x += padding;
		Vector2 goldStart = 
			drawGold (energyStart);
		goldStart.x += padding;
		Vector2 gemStart =
		drawGem (goldStart);
	}

	Vector2 drawGold(Vector2 start){
		
		Vector2 barLongSize = new Vector2(102.4f,30.4f);
		GUI.DrawTexture(new Rect(start.x,start.y,barLongSize.x,barLongSize.y), this.barlong);
		
		Vector2 goldSize = new Vector2(38.4f,45.6f);
		// The icon is centered on the bar's left edge and raised by an eighth of its height.
		GUI.DrawTexture(new Rect(start.x-goldSize.x/2.0f,start.y-goldSize.y/8.0f,goldSize.x,goldSize.y), this.coin);
		
		float plusSize = 26.0f;
		// The plus overlaps the bar's right end by half its width, so the returned x adds the full
		// plus size.
		GUI.DrawTexture(new Rect(start.x+barLongSize.x-plusSize/2.0f,start.y+2.0f,plusSize,plusSize), this.plus);
		
		return new Vector2 (start.x + barLongSize.x + plusSize, start.y);
	}

	Vector2 drawGem(Vector2 start){
		
		Vector2 barLongSize = new Vector2(102.4f,30.4f);
		GUI.DrawTexture(new Rect(start.x,start.y,barLongSize.x,barLongSize.y), this.barlong);
		
		Vector2 gemSize = new Vector2(42.4f,47.2f);
		GUI.DrawTexture(new Rect(start.x-gemSize.x/2.0f,start.y-gemSize.y/8.0f,gemSize.x,gemSize.y), this.gem);
		
		float plusSize = 26.0f;
		GUI.DrawTexture(new Rect(start.x+barLongSize.x-plusSize/2.0f,start.y+2.0f,plusSize,plusSize), this.plus);
		return new Vector2 (start.x + barLongSize.x + plusSize, start.y);
	}
	
	Vector2 drawMass(Vector2 start){
		
		Vector2 barLongSize = new Vector2(102.4f,30.4f);
		GUI.DrawTexture(new Rect(start.x,start.y,barLongSize.x,barLongSize.y), this.barlong);
		
		Vector2 massSize = new Vector2(42.4f,46.4f);
		GUI.DrawTexture(new Rect(start.x-massSize.x/2.0f,start.y-massSize.y/8.0f,massSize.x,massSize.y), this.mass);
		
		float plusSize = 26.0f;
		GUI.DrawTexture(new Rect(start.x+barLongSize.x-plusSize/2.0f,start.y+2.0f,plusSize,plusSize), this.plus);
		
		return new Vector2 (start.x + barLongSize.x + plusSize, start.y);
	}
	
	Vector2 drawEnergy(Vector2 start){
		
		Vector2 barShortSize = new Vector2 (60, 32);
		GUI.DrawTexture(new Rect(start.x,start.y, barShortSize.x, barShortSize.y), this.barshort);
		
		Vector2 energySize = new Vector2 (31.2f, 44.8f);
		// Same placement as the other icons, nudged 4 pixels right.
		GUI.DrawTexture (new Rect (start.x - energySize.x / 2 + 4, start.y - energySize.y / 8, 
		                           energySize.x, energySize.y), this.energy);
		
		float plusSize = 26.0f;
		GUI.DrawTexture(new Rect(start.x+barShortSize.x-plusSize/2.0f,start.y+2.0f,plusSize,plusSize), this.plus);
		
		return new Vector2 (start.x + barShortSize.x + plusSize, start.y);
	}

}
