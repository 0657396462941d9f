/*
 * Moves the two car containers along x in a coroutine that restarts itself every 0.015 s. Each
 * step adds velocity times the step to position, then adds acceleration times the step to
 * velocity. Accelerations come from each side's turbo count, and a crash sends the cars apart at
 * speed 7.
 */
using UnityEngine;
using System.Collections;

public class CarMoveHandler : MonoBehaviour {
	private const float car1Speed = 0;
	private const float car2Speed = -0;
	private const float crashingV = 7;
	private const float deltaTime = 0.015f;

	public Transform carContainer1;
	public Transform carContainer2;

	public int turbo1Num;
	public int turbo2Num;

	private float a1 = 1;
	private float a2 = -1;

	private float v1;
	private float v2;
	private Vector3 car1EndPosition;
	private Vector3 car2EndPosition;

	public void startHandler(){
		car1EndPosition = carContainer1.transform.position;
		car2EndPosition = carContainer2.transform.position;
		v1 = car1Speed;
		v2 = car2Speed;
		StartCoroutine(this.moveCar());
	}

	public void stopHandler(){
		StopAllCoroutines();
	}

	public void onCrashingCar(){
		v1 = -crashingV;
		v2 = crashingV;
	}

	public void setTurboNumber(bool isCar1, int number){
		if(isCar1){
			turbo1Num = number;
		}else{
			turbo2Num = number;
		}
		this.setAccelerationFromTurboNumber();
	}

	public void addTurboNumber(bool isCar1){
		if(isCar1){
			turbo1Num ++;
		}else{
			turbo2Num ++;
		}
		this.setAccelerationFromTurboNumber();
	}

	public void removeTurboNumber(bool isCar1){
		if(isCar1){
			turbo1Num --;
		}else{
			turbo2Num --;
		}
		this.setAccelerationFromTurboNumber();
	}
		
	private void setAccelerationFromTurboNumber(){
		a1 = Algorithm.getAccelerationOfCar(turbo1Num);
		a2 = Algorithm.getAccelerationOfCar(turbo2Num);
		// Negating car 2's value makes the same turbo result act in the opposite x direction.
		a2 = -a2;
	}

	IEnumerator moveCar(){
		//car1 move
		Vector3 pos = carContainer1.position;
		pos.x += v1 * deltaTime;
		carContainer1.position = pos;
		v1 += a1 * deltaTime;
		// Neither car may go behind its starting position: car 1 is put 0.1 right of it and car 2
		// 0.1 left of it, with velocity reset. After a crash, car 1 first moves back 0.105 per
		// step at speed 7.
		if(carContainer1.position.x < car1EndPosition.x){
			v1 = car1Speed;
			Vector3 pp = carContainer1.position;
			pp.x = car1EndPosition.x + 0.1f;
			carContainer1.position = pp;
		}


		//car2 move
		pos = carContainer2.position;
		pos.x += v2 * deltaTime;
		carContainer2.position = pos;
		v2 += a2 * deltaTime;
		if(carContainer2.position.x > car2EndPosition.x){
			v2 = car2Speed;

			Vector3 pp = carContainer2.position;
			pp.x = car2EndPosition.x - 0.1f;
			carContainer2.position = pp;
		}

		yield return new WaitForSeconds(deltaTime);
		StartCoroutine(this.moveCar());
	}
}
