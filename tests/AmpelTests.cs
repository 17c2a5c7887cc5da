/*
 * Drives a traffic-light controller through engine frames and records which lamps it lights, in
 * what order and after how long. The test builds the light's object tree by hand, with dimmed lamp
 * colours and a light source under the same parent. It reads a lamp as lit once its checked
 * channel rises above 0.5.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AmpelTests
{
	static GameObject lampe(Transform lichter, string name, Color color)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = lichter;
		// Red sits at height 3, yellow at 2 and green, like any other name, at 1, so the source's
		// expected heights of 2.5 and 1 are read against these.
		go.transform.localPosition = new Vector3(0, name == "Rot" ? 3 : name == "Gelb" ? 2 : 1, 0);
		go.AddComponent<MeshRenderer>().material.color = color;
		return go;
	}

	[Fact]
	public void ShowsRedRedYellowGreenYellowAfterTheirTimes()
	{
		EngineLoop.reset();
		GameObject ampel = new GameObject("Ampel");
		AmpelController ac = ampel.AddComponent<AmpelController>();
		ac.anlaufzeit = 1; ac.phasendauer = new Vector2(0.5f, 2);
		Transform lichter = new GameObject("Lichter").transform;
		lichter.parent = ampel.transform;
		Material rot = lampe(lichter, "Rot", new Color(0.5f, 0, 0)).GetComponent<MeshRenderer>().material;
		Material gelb = lampe(lichter, "Gelb", new Color(0.5f, 0.5f, 0)).GetComponent<MeshRenderer>().material;
		Material gruen = lampe(lichter, "Gruen", new Color(0, 0.5f, 0)).GetComponent<MeshRenderer>().material;
		GameObject quelle = new GameObject("Quelle");
		quelle.transform.parent = lichter;
		Light licht = quelle.AddComponent<Light>();
		EngineLoop.start();

		// the lamps are dark before the first switch
		string lit = "", last = "";
		var times = new System.Collections.Generic.List<float>();
		for (int i = 0; i < 350; i++)
		{
			EngineLoop.frame();
			string now = (rot.color.r > 0.5f ? "R" : "") + (gelb.color.r > 0.5f ? "Y" : "") + (gruen.color.g > 0.5f ? "G" : "");
			if (now == last) continue;
			last = now;
			lit += (lit == "" ? "" : ",") + now;
			times.Add(Time.time);
			if (now == "RY") { Assert.Equal(2.5f, licht.transform.position.y, 3); Assert.Equal(0.9f, licht.color.r, 3); Assert.Equal(0.45f, licht.color.g, 3); }
			if (now == "G") { Assert.Equal(1f, licht.transform.position.y, 3); Assert.Equal(0.9f, licht.color.g, 3); }
		}
		Assert.Equal("R,RY,G,Y,R", lit);
		// anlaufzeit, then phasendauer.y, .x, .y, .x
		float[] dauer = { 1, 2, 0.5f, 2, 0.5f };
		// Each gap must be at least its duration and at most 0.05 longer, with the first counted
		// from time zero, so red must first appear between 1 and 1.05.
		for (int i = 0; i < 5; i++) Assert.InRange(times[i] - (i == 0 ? 0 : times[i - 1]), dauer[i], dauer[i] + 0.05f);
	}
}
