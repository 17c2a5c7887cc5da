/*
 * Each frame keeps the render camera at its starting distance from the object, on the horizontal
 * side facing the main camera, looking 2.1 units above the object. It also turns the quad toward
 * the main camera around the vertical axis only.
 */
using UnityEngine;

public class RenderScript : MonoBehaviour {
	public Camera renderCam;
	public GameObject renderObject;
	public GameObject renderQuad;
	public Camera mainCam;
	private float rangeObject;

	void Start(){
		rangeObject = Vector3.Distance(renderCam.transform.position, renderObject.transform.position);
	}
	
	void Update () {
		Vector3 vmc = mainCam.transform.position - (renderQuad.transform.position + Vector3.down * 0f);
		Vector3 fwd = new Vector3(vmc.x, 0, vmc.z).normalized;
		renderCam.transform.position = renderObject.transform.position + fwd * rangeObject;
		renderCam.transform.LookAt(renderObject.transform.position + Vector3.up * 2.1f);

		Vector3 quadPos = mainCam.transform.position;
		quadPos.y = renderQuad.transform.position.y;
		renderQuad.transform.LookAt(quadPos);
		// LookAt aims the quad's forward at the camera; the half turn flips which face shows.
		renderQuad.transform.Rotate(0, 180, 0);
	}
}
