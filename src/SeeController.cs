/*
 * Checks whether a collider named Trigger belongs to the currently selected car, and switches the
 * uferBoden collider for SeeSpace.
 */
using UnityEngine;

public class SeeController : MonoBehaviour {
	public CarsController carsCon;	
	public Collider uferBoden;
	
	public bool isAutoSelected(Collider other) {
		AutoController auto = other.gameObject.GetComponentInParent<AutoController>();
		if (auto != null && auto.id == carsCon.autoSelect.id)
		if (other.gameObject.name == "Trigger") return true;	//	search only this name
		return false;
	}
	public void setUferBoden(int onOff) {
		// Any nonzero value enables it.
		uferBoden.enabled = (onOff == 0 ? false : true);
	}
}
