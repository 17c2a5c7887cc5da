/*
 * Turns the needle around its local z axis from the car's absolute speed: 210 degrees at rest, 40
 * degrees less per unit.
 */
using UnityEngine;

[System.Serializable]
	public class GuiTachometer {	//	GUI\Tachometer
	
	public GameObject needle;
	
	public void updateInGui (AutoController ac) {
		float absSpeed = Mathf.Abs(ac.fore.speed);
		float tachoRot = 210 - (absSpeed / 6 * 240);
		
		
		Vector3 eu = needle.transform.localEulerAngles;
		needle.transform.localEulerAngles = new Vector3 (eu.x, eu.y, tachoRot);
	}
}
