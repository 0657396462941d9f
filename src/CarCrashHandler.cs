/*
 * Detects when the two cars' front check points meet and resolves the crash. Every character on
 * each car takes damage based on the other car's turbo count, the camera shakes and a sound plays.
 * The containers are then pushed 0.5 apart with reversed velocities, and a hop is animated.
 * BattleSceneStart assigns both front check points while building.
 */
using UnityEngine;
using System.Collections;

public class CarCrashHandler : MonoBehaviour {
	public Transform frontCheckCar1;		//要前進的
	public Transform frontCheckCar2;		//要後進的
	private Transform carContainer1;
	private Transform carContainer2;
	private bool crashing = false;
	private bool bumping = false;

	void Update () {
		// Car 1 sits left of car 2, so they touch once car 1's point reaches car 2's. This runs
		// again every frame that the overlap lasts.
		if(frontCheckCar1.position.x >= frontCheckCar2.position.x){
			onCrash();
		}
	}

	void onCrash(){
		CarMoveHandler carMoveHandler = GameObject.Find("_CarHandler").GetComponent<CarMoveHandler>();
		int dmgToCar2 = Algorithm.getCarCrashDmg(carMoveHandler.turbo2Num);
		int dmgToCar1 = Algorithm.getCarCrashDmg(carMoveHandler.turbo1Num);

		// Each container is taken as the grandparent of its front check point.
		carContainer1 = frontCheckCar1.parent.parent;
		carContainer2 = frontCheckCar2.parent.parent;

		CharacterBasic[] cbs1 = carContainer1.GetComponentsInChildren<CharacterBasic>();
		CharacterBasic[] cbs2 = carContainer2.GetComponentsInChildren<CharacterBasic>();

		foreach(CharacterBasic cb in cbs1){
			if(cb.name == "core(Clone)"){//because the core's hp is incorrect, here we add 10x of dmg, letting us testing easier 
				cb.hurt(dmgToCar2 * 10); 
			}else{
				cb.hurt(dmgToCar2);
			}
		}

		foreach(CharacterBasic cb in cbs2){
			
			if(cb.name == "core(Clone)"){//because the core's hp is incorrect, here we add 10x of dmg, letting us testing easier 
				cb.hurt(dmgToCar1 * 10); 
			}else{
				cb.hurt(dmgToCar1);
			}
		}

		CameraZoomPinch czp = GameObject.Find("CameraControl").GetComponent<CameraZoomPinch>();
		czp.screenEarthquakeCrash();

		audio.Play();

		float shortMoveBackwardisDistance = -0.5f;
		applyCrashForce(shortMoveBackwardisDistance);
	}

	private void applyCrashForce(float moveBackwardisplacement){
		if(crashing == false){
			crashing = true;
			Vector3 pos = carContainer1.transform.position;
			pos.x += moveBackwardisplacement;
			carContainer1.transform.position = pos;

			pos = carContainer2.transform.position;
			pos.x -= moveBackwardisplacement;
			carContainer2.transform.position = pos;

			CarMoveHandler carMoveHandler = GameObject.Find("_CarHandler").GetComponent<CarMoveHandler>();
			carMoveHandler.onCrashingCar();

			crashing = false;

			//let it bump up little; a crash while the cars are still up starts no second bump from that height
			if(bumping == false){
				bumping = true;
				StartCoroutine(kinematicUpForce(carContainer1.gameObject, 8, -10, carContainer1.position.y, 0));
				StartCoroutine(kinematicUpForce(carContainer2.gameObject, 8, -10, carContainer2.position.y, 0));
			}
		}
	}

	IEnumerator kinematicUpForce(GameObject carContainer, float v, float a, float originalPosY, float tCount){
		float t = tCount;
		// Height is s = v t + a t²/2 with v 8 and a -10, peaking at 3.2 when t is 0.8 and
		// returning to zero at t 1.6. t grows 0.1 per 0.05 s wait, so a hop lasts about 0.8 s. The
		// container snaps back to its start height once s turns negative.
		float s = v * t + 0.5f * a * t * t;
		Vector3 pos = carContainer.transform.position;
		pos.y = originalPosY + s;
		carContainer.transform.position = pos;
		if(pos.y < originalPosY){
			pos.y = originalPosY;
			carContainer.transform.position = pos;
			bumping = false;
			tCount = 0;
			yield break;
		}
		else{
			yield return new WaitForSeconds(0.05f);
			tCount += 0.1f;
			StartCoroutine(kinematicUpForce(carContainer, v, a, originalPosY, tCount));
		}
	}
}
