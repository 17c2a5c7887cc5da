/*
 * The one scene that the scripts look up, laid out in code as the editor would hold it: objects with
 * the components the scripts read, their public fields wired and filled, blank placeholder art (no
 * meshes or pictures). The world lies on a ground box inside the road map's grid; the GUI lies away
 * from it, in front of an orthographic GUI camera at x = 1000.
 */
using System;
using UnityEngine;

/// <summary>
/// Every field is filled in the constructor, which must finish before the host calls
/// EngineLoop.start, as that sends Awake and Start to the behaviours added here.
/// </summary>
public class Scene
{
	public CarsController carsCon;
	public GuiController guiCon;
	public CameraController camCon;
	public AutoController[] autos = new AutoController[3];
	public Camera mainCamera;
	public Camera guiCamera;
	public AmpelController ampel;
	public SeeController see;
	public DecoController deco;
	public RenderScript render;
	public ADV adv;

	/// <summary>
	/// Parenting comes first, so x, y, z count from the parent: Pivot0 at local (0, -4.5) under
	/// GuiLinks, itself -7.5 from the Gui root at x 1000, lands at world (992.5, -4.5, 2).
	/// </summary>
	static GameObject make(string name, Transform parent, float x, float y, float z, float turnY = 0, int layer = 0)
	{
		GameObject go = new GameObject(name);
		go.layer = layer;
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		go.transform.localRotation = Quaternion.Euler(0, turnY, 0);
		return go;
	}

	/// <summary>
	/// EngineLoop sends trigger messages only for pairs where at least one box has isTrigger set,
	/// so plain boxes that meet, such as road on ground, stay silent.
	/// </summary>
	static BoxCollider box(GameObject go, float sx, float sy, float sz, bool trigger = false)
	{
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.size = new Vector3(sx, sy, sz);
		b.isTrigger = trigger;
		return b;
	}

	static SpriteRenderer sprite(string name, Transform parent, float x, float y)
	{
		return make(name, parent, x, y, 2, 0, Layers.Gui).AddComponent<SpriteRenderer>();
	}

	static GameObject icon(string tag, Transform parent, float x, float y, float z = 2, float sx = 1.2f, float sy = 1.2f)
	{
		GameObject go = make(tag, parent, x, y, z, 0, Layers.Gui);
		go.tag = tag;
		box(go, sx, sy, 0.2f);
		return go;
	}

	public Scene()
	{
		// ground, shore, roads and a wall
		box(make("Boden", null, 0, -0.5f, 60, 0, Layers.Ground), 120, 1, 240);
		BoxCollider ufer = box(make("Uferboden", null, -80, -0.5f, 60, 0, Layers.Ground), 40, 1, 240);
		// Long pieces at x 5 cover z -50 to 170; the cross pieces, turned 90, cover x -55 to 55 at
		// z 60, meeting the long road at (5, 60).
		for (int i = 0; i < 22; i++) box(make("StrasseKLang" + (i + 1), null, 5, 0.05f, -45 + 10 * i, 0, Layers.Street), 4, 0.1f, 10);
		for (int i = 0; i < 11; i++) box(make("StrasseKQuer" + (i + 1), null, -50 + 10 * i, 0.05f, 60, 90, Layers.Street), 4, 0.1f, 10);
		box(make("Mauer", null, 5, 1, -40, 0, Layers.Bauwerk), 8, 2, 1);

		// cars
		Transform autosT = new GameObject("Autos").transform;
		// Red at z 20 faces +z; green at (30, 60) turned 270 faces -x toward the crossing; blue
		// turned 180 faces -z toward the wall 20 away at z -40.
		autos[0] = auto("AutoRot", 1, autosT, 5, 20, 0);
		autos[1] = auto("LasterGruen", 2, autosT, 30, 60, 270);
		autos[2] = auto("AutoBlau", 3, autosT, 5, -20, 180);
		new GameObject("Fahrziele");
		GameObject ziel = make("Ziel", null, 0, -50, 0);
		make("Ring", ziel.transform, 0, 0, 0).AddComponent<MeshRenderer>();
		make("Pfeil", ziel.transform, 0, 0.1f, 0).AddComponent<MeshRenderer>();

		// decoration
		GameObject decorators = new GameObject("Decorators");
		deco = decorators.AddComponent<DecoController>();
		deco.dgobs = new GameObject[8];
		// All eight start inactive, so show reports 0 active decorators until something activates
		// them.
		for (int i = 0; i < 8; i++)
		{
			deco.dgobs[i] = make("Busch" + (i + 1), decorators.transform, 0, 0, 0, 0, Layers.Deco);
			deco.dgobs[i].SetActive(false);
		}
		deco.wolken = make("Wolken", decorators.transform, 0, 80, 60, 0, Layers.DecoCloud);
		deco.berge = make("Berge", decorators.transform, 0, 0, 60, 0, Layers.DecoBerge);

		// cameras
		mainCamera = make("MainCamera", null, 5, 3, 12).AddComponent<Camera>();
		mainCamera.transform.LookAt(new Vector3(5, 0.7f, 20));
		Camera skyCamera = make("SkyCamera", null, 0, 0, 0, 0, Layers.Skybox).AddComponent<Camera>();
		// orthographicSize 5 gives a view 10 high; on the default 1280 by 720 screen it is 17.8
		// wide, x 991.1 to 1008.9 around the Gui root.
		guiCamera = make("GuiCamera", null, 1000, 0, 0, 0, Layers.Gui).AddComponent<Camera>();
		guiCamera.orthographic = true;
		guiCamera.orthographicSize = 5;

		// game controller
		GameObject game = new GameObject("GameController");
		carsCon = game.AddComponent<CarsController>();
		camCon = game.AddComponent<CameraController>();
		guiCon = game.AddComponent<GuiController>();
		game.AddComponent<GameController>().carsCon = carsCon;
		carsCon.karte = game.AddComponent<StrassenKarte>();
		carsCon.mainCamera = mainCamera;
		carsCon.guiCamera = guiCamera;
		carsCon.camCon = camCon;
		carsCon.guiCon = guiCon;
		carsCon.zielPrefab = ziel;
		carsCon.centerMass.scale = new Vector3(1, 1, 1);
		carsCon.centerMass.shift = new Vector3(0, -0.2f, 0);
		camCon.mainCamera = mainCamera;
		camCon.skyCamera = skyCamera;
		camCon.trackObject = autos[0].transform;
		camCon.decorator = deco;
		// Must follow the controllers' creation: it writes into guiCon and into carsCon's frame
		// and pointer, which would still be null before.
		gui();

		// traffic light
		GameObject ampelGo = make("Ampel", null, 9, 0, 56);
		ampel = ampelGo.AddComponent<AmpelController>();
		ampel.anlaufzeit = 2;
		ampel.phasendauer = new Vector2(1.5f, 5);
		// Program's show finds the lamps by the names Lichter, Rot, Gelb and Gruen, so renaming
		// any of them breaks the report.
		Transform lichter = make("Lichter", ampelGo.transform, 0, 0, 0).transform;
		make("Rot", lichter, 0, 3, 0).AddComponent<MeshRenderer>().material.color = new Color(0.5f, 0, 0);
		make("Gelb", lichter, 0, 2.6f, 0).AddComponent<MeshRenderer>().material.color = new Color(0.5f, 0.4f, 0);
		make("Gruen", lichter, 0, 2.2f, 0).AddComponent<MeshRenderer>().material.color = new Color(0, 0.5f, 0);
		make("Quelle", lichter, 0, 2.6f, -0.3f).AddComponent<Light>();

		// a hall on the long road
		GameObject halle = make("Halle", null, 5, 2, 40, 0, Layers.Trigger);
		box(halle, 10, 4, 6, true);
		see = halle.AddComponent<SeeController>();
		see.carsCon = carsCon;
		see.uferBoden = ufer;
		SeeSpace space = halle.AddComponent<SeeSpace>();
		space.sc = see;
		space.isInnen = true;
		space.isAussen = true;

		// billboard, rendered from a model away from the world
		render = new GameObject("Billboard").AddComponent<RenderScript>();
		render.renderObject = make("RenderModell", null, 300, 0, 0);
		render.renderCam = make("RenderCamera", null, 300, 2, -6).AddComponent<Camera>();
		render.renderQuad = make("RenderQuad", null, -5, 3, 30);
		render.mainCam = mainCamera;

		adv = new GameObject("ADV").AddComponent<ADV>();
		adv.timer = 3;
		adv.timerdef = 10;
	}

	/// <summary>
	/// Local z runs along the car: front axles at 0.35 and rear wheels at -0.35, the same values
	/// set in positions.wheel.
	/// </summary>
	AutoController auto(string name, int id, Transform parent, float x, float z, float heading)
	{
		GameObject go = make(name, parent, x, 0.1f, z, heading, Layers.Car);
		go.AddComponent<Rigidbody>();
		AutoController ac = go.AddComponent<AutoController>();
		ac.id = id;
		ac.fore.limit = new Vector2(-2.5f, 7.5f);
		ac.turn.limit = new Vector2(-90, 90);
		ac.positions.wheel = new Vector2(0.35f, -0.35f);
		ac.positions.bumper = new Vector2(0.5f, -0.5f);
		ac.direction.canChange = true;
		ac.banner.enabled = name == "LasterGruen";
		ac.shadows = new AutoShadows();
		ac.shadows.s1.pos = new Vector3(0, 0, 0.3f);
		ac.shadows.s2.pos = new Vector3(0, 0, -0.3f);

		Transform komplex = make("Komplex", go.transform, 0, 0, 0).transform;
		make("LichtQuelle", komplex, 0, 0.3f, 0.6f).AddComponent<Light>().enabled = false;
		Transform banner = make("Banner", komplex, 0, 0.8f, 0).transform;
		for (int i = 1; i <= 3; i++)
		{
			GameObject row = make("Row" + i, banner, 0, 0.3f - 0.15f * i, 0);
			row.AddComponent<MeshRenderer>();
			row.AddComponent<TextMesh>();
		}
		Transform schatten = make("Schatten", go.transform, 0, 0, 0).transform;
		make("S1", schatten, 0, 0, 0.3f).AddComponent<SpriteRenderer>();
		make("S2", schatten, 0, 0, -0.3f).AddComponent<SpriteRenderer>();
		// Front wheels are children of their axles, so turning an axle in wheels.turn carries its
		// wheel; rear wheels hang straight on the car.
		GameObject achseL = make("AchseVL", go.transform, -0.3f, 0.1f, 0.35f), achseR = make("AchseVR", go.transform, 0.3f, 0.1f, 0.35f);
		ac.wheels.turn = new GameObject[] { achseL, achseR };
		ac.wheels.roll = new GameObject[] { make("RadVL", achseL.transform, 0, 0, 0), make("RadVR", achseR.transform, 0, 0, 0),
		                                    make("RadHL", go.transform, -0.3f, 0.1f, -0.35f), make("RadHR", go.transform, 0.3f, 0.1f, -0.35f) };
		box(make("Trigger", go.transform, 0, 0.3f, 0, 0, Layers.Trigger), 0.8f, 0.6f, 1.2f, true);
		return ac;
	}

	void gui()
	{
		// GuiLinks lands at x 992.5 and GuiRechts at 1008, inside the default view; at 960 by 720
		// the view is only 993.3 to 1006.7, leaving both outside.
		Transform root = make("Gui", null, 1000, 0, 0, 0, Layers.Gui).transform;
		Transform links = make("GuiLinks", root, -7.5f, 0, 0, 0, Layers.Gui).transform;
		Transform rechts = make("GuiRechts", root, 8, 0, 0, 0, Layers.Gui).transform;
		guiCon.guiCamera = guiCamera;
		guiCon.adaptItems = new GameObject[] { links.gameObject, rechts.gameObject };

		// arrows, fps and message
		guiCon.arrowLt = sprite("PfeilLinks", links, 2.5f, -4);
		guiCon.arrowRt = sprite("PfeilRechts", links, 4.5f, -4);
		guiCon.arrowUp = sprite("PfeilHoch", links, 3.5f, -3);
		guiCon.arrowDn = sprite("PfeilRunter", links, 3.5f, -4.5f);
		carsCon.frame.fpsValue = make("FpsText", links, 0, 4.5f, 2, 0, Layers.Gui).AddComponent<TextMesh>();
		guiCon.message = make("MessageText", root, 0, 3, 2, 0, Layers.Gui).AddComponent<TextMesh>();

		// icons on the right, each but X with its filler; the nav area behind them all
		icon("IconX", rechts, 0, 4);
		guiCon.fillerA = sprite("Filler", icon("IconA", rechts, 0, 2.5f).transform, 0, 0);
		guiCon.fillerN = sprite("Filler", icon("IconN", rechts, 0, 1).transform, 0, 0);
		guiCon.fillerL = sprite("Filler", icon("IconL", rechts, 0, -0.5f).transform, 0, 0);
		guiCon.fillerR = sprite("Filler", icon("IconR", rechts, 0, -2).transform, 0, 0);
		guiCon.fillerC = sprite("Filler", icon("IconC", rechts, 0, -3.5f).transform, 0, 0);
		icon("IconNav", root, 0, 0, 4, 11, 10);

		// speedometer: straight 0 to 50 upwards, 10 per unit u; arc 50 to 70 about pivot 3 at
		// radius r, 4 degrees per 10; straight again from 70 along the arc's end
		float u = 0.625f, r = 1.25f;
		// Five u take y -4.5 to -1.375, the 50 mark at[2]; at[3] is the arc's centre 1.25 to its
		// right, and turning at[2] 80 degrees about it gives p4 ≈ (1.033, -0.144).
		double a = 80 * Math.PI / 180;
		Vector3 p4 = new Vector3(r - r * (float)Math.Cos(a), -1.375f + r * (float)Math.Sin(a), 2);
		// along ≈ (0.985, 0.174) is the arc's heading at p4, so at[5] ≈ (1.648, -0.035) lies one u
		// further on.
		Vector3 along = new Vector3((float)Math.Sin(a), (float)Math.Cos(a), 0);
		Vector3[] at = { new Vector3(0, -4.5f, 2), new Vector3(0, -4.5f + u, 2), new Vector3(0, -1.375f, 2), new Vector3(r, -1.375f, 2), p4, p4 + along * u };
		guiCon.speedometer.pivots = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			GameObject p = make("Pivot" + i, links, at[i].x, at[i].y, at[i].z, 0, Layers.Gui);
			// A z turn of -80 carries local up (0, 1) onto (sin 80, cos 80), which is along, so
			// pivots 4 and 5 point the way the scale runs there.
			if (i >= 4) p.transform.localRotation = Quaternion.Euler(0, 0, -80);
			guiCon.speedometer.pivots[i] = p;
		}
		icon("ScalePiv1", links, 0, -2.975f, 2, 0.8f, 3.25f);
		icon("ScalePiv2", links, 0.55f, -0.725f, 2, 1.2f, 1.25f);
		icon("ScalePiv3", links, p4.x + along.x * 0.2f, p4.y + along.y * 0.2f, 1.9f, 0.8f, 0.5f).transform.localRotation = Quaternion.Euler(0, 0, -80);
		guiCon.speedometer.needleAc = make("NadelIst", links, 0, 0, 2, 0, Layers.Gui);
		guiCon.speedometer.needleAim = make("NadelZiel", links, 0, 0, 2, 0, Layers.Gui);
		guiCon.tachometer.needle = make("TachoNadel", links, 3.5f, 1, 2, 0, Layers.Gui);

		// the steering pointer
		GameObject[] g = new GameObject[6];
		// i % 3 numbers each set: i = 4 gives AutoG1; all six stand at z 1, nearer the GUI camera
		// than the icons.
		for (int i = 0; i < 6; i++) g[i] = make((i < 3 ? "Joy" : "Auto") + "G" + i % 3, root, 0, 0, 1, 0, Layers.Gui);
		carsCon.pointer.joy = new AutoPointerItem { g0 = g[0], g1 = g[1], g2 = g[2] };
		carsCon.pointer.car = new AutoPointerItem { g0 = g[3], g1 = g[4], g2 = g[5] };
	}
}
