/*
 * Calls each registered listener in registration order whenever notifyHurt reports damage to a
 * character. Adding or removing a listener from inside a callback throws, because the ArrayList
 * changes during foreach.
 */
using System.Collections;
using UnityEngine;

public class CharacterHurtNotification : MonoBehaviour {
	public interface HurtedEvent {
		void whenHurted(Transform charTransform, CharacterBasic charBasic, int dmg);
	}

	ArrayList listeners;
	void Awake(){
		listeners = new ArrayList();
	}

	public void registerHurtEvent(HurtedEvent listener){
		listeners.Add(listener);
	}
	public void unregisterHurtEvent(HurtedEvent listener){
		listeners.Remove(listener);
	}
	public void notifyHurt(Transform charTransform, CharacterBasic charBasic, int dmg){
		foreach (HurtedEvent listener in listeners) {
			listener.whenHurted(charTransform, charBasic, dmg);
		}
	}

}
