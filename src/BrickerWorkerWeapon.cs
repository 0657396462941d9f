/*
 * Builds a stack of bricks. After the cast delay it spawns a brick unless the last recorded brick
 * is at or above the weapon's height. The new brick is appended to allBricks and gets the holder's
 * tag, the character layer, an upward push, and hp equal to half the holder's full hp.
 */
using UnityEngine;
using System.Collections;

public class BrickerWorkerWeapon : Weapon {
	
	public ArrayList allBricks;
	
	public float brickHpFactor = 0.5f;
	
	override public void CastAttack (int dmg) {
		StartCoroutine(shoot(dmg));
	}
	
	private IEnumerator shoot (int dmg) {
		yield return new WaitForSeconds(castAttackDelayTime);
		
		Vector3 shootPosition = transform.position + shootPointOffset;
		
		if (allBricks == null) {
			allBricks = new ArrayList();
		}
		
		bool make = true;
		
		if (allBricks.Count > 0) {
			GameObject lastBrick = allBricks[allBricks.Count - 1] as GameObject;
			if (lastBrick != null) {
				float posY = lastBrick.transform.position.y;
				if (posY >= transform.position.y) {
					make = false;
				}
			} else {
				// A destroyed last brick compares equal to null; it is dropped from the list, and
				// a new brick is then made.
				allBricks.RemoveAt(allBricks.Count - 1);
			}
		}
		
		if (make) {
			GameObject brickInstance = Instantiate(bullet, shootPosition, Quaternion.identity) as GameObject;
			allBricks.Add(brickInstance);
			MonsterBrickDestroyNotifier notifier = brickInstance.GetComponent<MonsterBrickDestroyNotifier>();
			// The index is the brick's position in allBricks, so the first brick gets 0.
			notifier.indexInArrayList = allBricks.Count - 1;
			notifier.caller = this;
			
			CharacterBasic 	instanceScript = brickInstance.GetComponent<CharacterBasic>();
			instanceScript.setTag(transform.parent.tag);
			brickInstance.layer = LayerMask.NameToLayer("character");
			
			brickInstance.rigidbody2D.AddForce(new Vector2(0, 50.0f));
			
			CharacterBasic brickMaker = transform.parent.GetComponent<CharacterBasic>();
			instanceScript.hp = instanceScript.fullHp = (int)(brickMaker.fullHp * brickHpFactor);
			
			brickInstance.transform.parent = transform.parent.parent;
		}
	}
}
