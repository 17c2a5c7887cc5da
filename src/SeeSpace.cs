/*
 * Trigger volumes for rooms: while the selected car enters or stays in an isInnen room, uferBoden
 * is disabled; leaving an isAussen room enables it again.
 */
using UnityEngine;

public class SeeSpace : MonoBehaviour {
	public SeeController sc;
	public bool isInnen;		//	Room is without "seeing to outside"
	public bool isAussen;		//	Room has interior & outside access

void OnTriggerEnter(Collider other) {		//	EmptySpaceTrigger, EmptyTrigger
	if (sc.isAutoSelected(other)) {
		if (isInnen) {
			sc.setUferBoden(0);
		}
	}
	
}
void OnTriggerStay(Collider other) {		// BuildingTrigger
	if (sc.isAutoSelected(other)) {
		if (isInnen) {
			sc.setUferBoden(0);
		}
	}
}
void OnTriggerExit(Collider other) {	// DrivingTrigger, SZonenTrigger
	if (sc.isAutoSelected(other)) {
		if (isAussen) {
			sc.setUferBoden(1);
		}
	}
}
}
