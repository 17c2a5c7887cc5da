using UnityEngine;

/// The example's scene, started, with input given as a player gives it.
public class Spiel
{
	public Scene scene;
	public CarsController cars;
	public GuiController gui;

	public Spiel(bool touch = false, int width = 1280, int height = 720)
	{
		EngineLoop.reset();
		Input.touchSupported = touch;
		Screen.width = width; Screen.height = height;
		scene = new Scene();
		cars = scene.carsCon; gui = scene.guiCon;
		EngineLoop.start();
	}

	public AutoController auto(int id) { return scene.autos[id - 1]; }

	public void play(int frames, params KeyCode[] keys) { play(frames, keys, null); }
	public void mouse(int frames, Vector3 at) { play(frames, new KeyCode[0], at); }
	public void touch(int frames, params Vector2[] fingers) { play(frames, new KeyCode[0], null, fingers); }
	void play(int frames, KeyCode[] keys, Vector3? mouseAt, Vector2[] fingers = null)
	{
		for (int i = 0; i < frames && !EngineLoop.quit; i++)
		{
			Input.feed(keys, mouseAt, fingers ?? new Vector2[0]);
			EngineLoop.frame();
		}
	}

	/// where a GUI object lies on the screen
	public Vector3 screen(string name) { return scene.guiCamera.WorldToScreenPoint(GameObject.Find(name).transform.position); }

	/// where a speed below 50 lies on the speedometer's scale
	public Vector3 skala(float speed)
	{
		Vector3 null0 = screen("Pivot0");
		return null0 + Vector3.up * speed / 10 * Vector3.Distance(null0, screen("Pivot1"));
	}
}
