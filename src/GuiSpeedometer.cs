/*
 * Places an actual-speed needle and an aim needle on a gauge laid out by six pivot objects. Pivot
 * positions go through the GUI camera into screen space, and results come back as world positions.
 * initialize must run first, because it creates the helper pivot and stores the camera that every
 * other method uses. Speeds are clamped to -25..75 and split into three sections: a straight run
 * below 50, an arc from 50 to 70 and a straight run above 70. setSpeedAim maps a screen point back
 * to a speed.
 */
using UnityEngine;

[System.Serializable]
public class GuiSpeedometer {

	public GameObject needleAc;
	public GameObject needleAim;
	public GameObject[] pivots;
	
	[HideInInspector]public GameObject pivot;
	public float speedAc;
	public float speedAim;		//	aiming at this speed
	
	[HideInInspector]public Vector3 sp0 = Vector3.zero;
	[HideInInspector]public Vector3 sp1 = Vector3.zero;
	[HideInInspector]public Vector3 sp2 = Vector3.zero;
	[HideInInspector]public Vector3 dir0 = Vector3.zero;
	[HideInInspector]public Vector3 dir1 = Vector3.zero;
	[HideInInspector]public Vector3 dir2 = Vector3.zero;
	[HideInInspector]public float radius;
	[HideInInspector]public float speedUnit;	//	the length of 10 km/h on the gauge
	private Camera guiCam;
	
	public void initialize (Camera guiCamera) {
		pivot = new GameObject ();
		guiCam = guiCamera;
	}
	public void setSpeedAim(Vector3 sp2, GameObject piv0, GameObject piv1, float speedOfs, float ang1, float ang2) {
		sp0 = guiCam.WorldToScreenPoint(piv0.transform.position);
		sp1 = guiCam.WorldToScreenPoint(piv1.transform.position);
		dir1 = sp2 - sp0;
		dir2 = sp2 - sp1;
		float rad = Vector3.Distance(sp0, sp1);
		float proj = Vector3.Dot( piv0.transform.up, dir1);
		float angl = Vector3.Angle(piv0.transform.up, dir2);
		float sign = Mathf.Sign(ang2 - ang1);
		// Equal angles mean a straight section, so speed comes from the projection along piv0's
		// up, ten per pivot distance; otherwise each degree past ang1 counts 0.25, the inverse of
		// 4 degrees per unit.
		if (ang1 == ang2) speedAim = speedOfs + proj / rad * 10;
		else speedAim = speedOfs + ((angl - ang1) * sign) * 0.25f;
	}
	public void updateInGui () {
		updateSpeedInGui(needleAc, speedAc, true);
		updateSpeedInGui(needleAim, speedAim, false);
	}
	private void updateSpeedInGui (GameObject needle, float speed, bool flip) {
		// Infinity parks the needle at the world origin.
		if (speed != Mathf.Infinity) {
			float clamped = Mathf.Clamp(speed, -25.0f, 75.0f);
			loadRangeUnit(pivots[0], pivots[1]);
			if (clamped < 50) {
				loadPivots(pivots[0], pivots[1], 0);
				// For example, a speed of 20 puts the needle two speedUnit lengths along the
				// pivot's up from pivots[0].
				sp2 = sp0 + dir1 * clamped * speedUnit/10;
			}
			if (clamped >= 50 & clamped < 70) {
				// At 60 the pivot turns (50 - 60) * 4 = -40 degrees, so the needle swings around
				// pivots[3] at radius distance.
				loadPivots(pivots[2], pivots[3], 50 - clamped);
				sp2 = sp1 + dir2 * radius;
			}
			if (clamped >= 70) {
				loadPivots(pivots[4], pivots[5], 0);
				sp2 = sp0 + dir1 * (clamped - 70) * speedUnit/10;
			}
			needle.transform.position = guiCam.ScreenToWorldPoint(sp2);
			needle.transform.rotation = pivot.transform.rotation;
			if (flip) needle.transform.Rotate(0, 0, 180); //	change rotation center
		}
		else needle.transform.position = Vector3.zero;
	}
			
	private void loadPivots(GameObject piv0, GameObject piv1, float speedRot) {
		pivot.transform.position = piv1.transform.position;
		pivot.transform.rotation = piv1.transform.rotation;		
		pivot.transform.Rotate(0, 0, speedRot*4);
		sp0 = guiCam.WorldToScreenPoint(piv0.transform.position);
		sp1 = guiCam.WorldToScreenPoint(piv1.transform.position);
		radius = Vector3.Distance(sp0, sp1);
		dir1 = pivot.transform.up;
		dir2 = -pivot.transform.right;
	}
	private void loadRangeUnit(GameObject piv0, GameObject piv1) {
		sp0 = guiCam.WorldToScreenPoint(piv0.transform.position);
		sp1 = guiCam.WorldToScreenPoint(piv1.transform.position);
		speedUnit = Vector3.Distance(sp0, sp1);
	}
	
	
}
