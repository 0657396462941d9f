/*
 * Each frame, shows the time left until the next energy fill as "+2 in MM:SS". It reads countTime
 * from the EnergyFiller on the object named EnergyRefill.
 */
using UnityEngine;

public class EnergyRefillCountBox : MonoBehaviour {

	EnergyFiller energyFiller;
	public GUIText text;

	// Use this for initialization
	void Awake () {
		energyFiller = GameObject.Find ("EnergyRefill").GetComponent<EnergyFiller>();
	}
	
	// Update is called once per frame
	void Update () {

		// For example, with a 600-second period and countTime 75, countDown is 525, which gives 8
		// minutes and 45 seconds, shown as "08:45".
		int countDown = EnergyFiller.FILL_PER_DURATION_SEC - energyFiller.countTime;
		int min = countDown / 60;
		int sec = countDown % 60;
		string strMin = (min < 10) ? "0" + min.ToString() : min.ToString();
		string strSec = (sec < 10) ? "0" + sec.ToString() : sec.ToString();
		string strCountDown = strMin + ":" + strSec;

		text.text = "+" + EnergyFiller.FILL_AMT + " in " + strCountDown;
	}
}
