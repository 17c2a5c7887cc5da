/*
 * Maps road objects onto a grid of 10-unit cells starting at -60 on x and z. initialize must run
 * before mappeStrassen, which files every road from alle into the cells under nine points around
 * its center.
 */
using UnityEngine;
using System.Collections;

public class StrassenKarte : MonoBehaviour {
	public KartenFeld[] felder;
	public int feldCx;
	public int feldCz;
	public KartenFeld alle = new KartenFeld();

	public void initialize(int feldCountX, int feldCountZ) {
		feldCx = feldCountX;
		feldCz = feldCountZ;
		felder = new KartenFeld[feldCx * feldCz];
		for (int i = 0; i < felder.Length; i++) {
			felder[i] = new KartenFeld();
		}
	}

	public void mappeStrassen() {	
		for (int i = 0; i < alle.strassen.Count; i++) {
			GameObject straße = alle.strassen[i] as GameObject;
			Vector3 center = straße.transform.position;
			Vector3 right = Vector3.right * 5;
			Vector3 forward = Vector3.forward * 5;
			
			addNew(straße, center);
			addNew(straße, center - forward);
			addNew(straße, center - right - forward);
			addNew(straße, center - right);
			addNew(straße, center + right - forward);
			addNew(straße, center + right);
			addNew(straße, center - right + forward);
			addNew(straße, center + forward);
			addNew(straße, center + right + forward);	
		}
	}
	/// <summary>
	/// Debug dump of road counts per cell and their sum.
	/// </summary>
	private void showStrassenkarte() {
		int summeStrassen = 0;
		Debug.Log("Strassenkarte.Strassen = " + alle.strassen.Count);
		Debug.Log("Strassenkarte.Felder = " + felder.Length);
		for (int i = 0; i < felder.Length; i++) {
			int feldStrassen = felder[i].strassen.Count;
			Debug.Log("Feld " + i + " Strassen = " + feldStrassen);
			summeStrassen += feldStrassen;
		}
		Debug.Log("Strassenkarte.Felder.StrassenSumme = " + summeStrassen);
	}
	public KartenFeld findeFeldAt(Vector3 pos) {
		// For example, x = -55 gives floor(5 / 10) = 0 and x = 14 gives floor(74 / 10) = 7.
		int posX = Mathf.FloorToInt((pos.x + 60) / 10);
		int posZ = Mathf.FloorToInt((pos.z + 60) / 10);
		bool posValid = posX >= 0 & posX < feldCx &
						posZ >= 0 & posZ < feldCz;
		// Row-major index; points outside the grid return null, which addNew ignores.
		return posValid ? felder[posZ * feldCx + posX] : null;
	}
	public void addNew(GameObject strasse, Vector3 pos) {
		KartenFeld fn = findeFeldAt(pos);
		if (fn != null){
			fn.addNew(strasse);
		}
	}
}


public class KartenFeld {
	public int id = -1;
	public System.Collections.ArrayList strassen = new System.Collections.ArrayList();

	public void addNew(GameObject strasse) {
		int strassenId = strasse.GetInstanceID();
		// Only the last added road's id is kept, so a road is skipped only when it comes twice in
		// a row.
		if (this.id == strassenId) return; 
		this.id = strassenId;
		this.strassen.Add(strasse);
	}
}
