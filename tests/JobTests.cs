/*
 * Plays the game scene through the Spiel helper, feeding keys, mouse positions or touches frame by
 * frame as a player would, then checks what the cars, cameras, GUI and scene objects show. Each
 * test builds a fresh Spiel, which resets the engine loop, because the loop, input, time and
 * screen are static. In the FPS test, 50 frames count as one second.
 */
using System;
using AppodealAds.Unity.Api;
using UnityEngine;
using Xunit;

/// One test a job of the game, played from its start.
public class JobTests
{
	[Fact]
	public void StartMakesSettingsMapsRoadsAndReadiesEachCar()
	{
		Spiel s = new Spiel();
		Assert.True(Game.Grafix.useShadowSprites && Game.Grafix.useGroundDecoration);
		Assert.False(Game.Controls.touchSupport);
		Assert.Equal(1, Game.Controls.fingersUsed);
		Assert.Equal(33, s.cars.karte.alle.strassen.Count);
		string order = "";
		// The five joined second rows must differ from that one fixed sequence, so item 1 does not
		// simply come back in list order.
		for (int i = 0; i < 5; i++) order += s.cars.threels.getItem(1).row2 + "|";
		Assert.NotEqual("is the new|Fair|Sane|Tails|Roads|", order);
		for (int id = 1; id <= 3; id++)
		{
			AutoController ac = s.auto(id);
			Assert.True(ac.shadows.s1.render.enabled && ac.shadows.s2.render.enabled);
			Assert.Equal("(0.000, -0.200, 0.000)", ac.centerMass.myNew);
			Assert.Equal("Fahrziele", ac.ziel.marke.transform.parent.gameObject.name);
			MeshRenderer[] marke = ac.ziel.marke.GetComponentsInChildren<MeshRenderer>();
			Assert.Equal(0.7f, marke[1].material.color.a);
			// The first marker renderer's red follows the id: id 1 gives 0.6, and id 2 gives sin 1
			// × 0.4 + 0.6 ≈ 0.937.
			Assert.Equal(Mathf.Sin(id - 1) * 0.4f + 0.6f, marke[0].material.color.r, 4);
		}
		Assert.Equal(1, s.cars.autoSelect.id);
		s.play(1);
		Assert.Same(s.auto(1).transform, s.scene.camCon.trackObject);
	}

	[Fact]
	public void KeysDriveTurnAndLetTheCarStop()
	{
		Spiel s = new Spiel();
		AutoController ac = s.auto(1);
		GameObject rad = ac.wheels.roll[2], achse = ac.wheels.turn[0];
		// 150 frames of the up arrow bring the car to 7.5 and carry it 35 to 40 units along z.
		s.play(150, KeyCode.UpArrow);
		Assert.Equal(7.5f, ac.fore.speed, 2);
		Assert.InRange(ac.transform.position.z, 35f, 40f);
		Assert.NotEqual(0f, rad.transform.localEulerAngles.y);
		// A yaw of 300 to 350 is 10 to 60 degrees to the left, and the first turning axle sits 15
		// to 30 degrees left.
		s.play(20, KeyCode.Keypad8, KeyCode.LeftArrow);
		Assert.InRange(ac.transform.eulerAngles.y, 300f, 350f);
		Assert.InRange(achse.transform.localEulerAngles.y, 330f, 345f);
		// After 200 keyless frames the car must be at rest, so ten more frames change neither its
		// speed nor its position.
		s.play(200);
		Vector3 steht = ac.transform.position;
		s.play(10);
		Assert.Equal(0f, ac.fore.speed);
		Assert.Equal(steht, ac.transform.position);
	}

	[Fact]
	public void AutopilotFollowsTheRoadAndTurnsIntoTheSideRoad()
	{
		Spiel s = new Spiel();
		AutoController ac = s.auto(1);
		ac.direction.canChange = false;
		ac.direction.favored = -1;
		s.play(1, KeyCode.A);
		// 550 frames after A, the car runs near z 60 heading about 270, toward negative x, on a
		// road named StrasseKQuer.
		s.play(550);
		Assert.True(ac.autoCruise);
		Assert.InRange(ac.transform.position.x, -45f, -15f);
		Assert.InRange(ac.transform.position.z, 58f, 62f);
		Assert.InRange(ac.transform.eulerAngles.y, 250f, 290f);
		Assert.StartsWith("StrasseKQuer", ac.ziel.strasse.name);
		s.play(1, KeyCode.A);
		Assert.False(ac.autoCruise);
	}

	[Fact]
	public void LKeySwitchesTheHeadlights()
	{
		Spiel s = new Spiel();
		Light licht = s.auto(1).transform.FindChild("Komplex/LichtQuelle").GetComponent<Light>();
		// Two frames of a held L switch the light only once, or it would be off again, and a frame
		// without L lets the second press count.
		s.play(2, KeyCode.L);
		Assert.True(licht.enabled);
		s.play(1);
		s.play(2, KeyCode.L);
		Assert.False(licht.enabled);
	}

	[Fact]
	public void RKeySetsTheCarLevelOnWhatLiesBelow()
	{
		Spiel s = new Spiel();
		Transform t = s.auto(1).transform;
		t.position = new Vector3(5, 3, 20);
		t.rotation = Quaternion.Euler(20, 30, 10);
		// The car starts at y 3 and tilted, and R drops it to 0.1 and sets it upright while
		// keeping its yaw of 30.
		s.play(1, KeyCode.R);
		Assert.Equal(0.1f, t.position.y, 3);
		Assert.Equal(0f, Vector3.Angle(t.up, Vector3.up), 1);
		Assert.Equal(30f, t.eulerAngles.y, 1);
	}

	[Fact]
	public void NKeySelectsTheNextCarAndTheCameraFollowsIt()
	{
		Spiel s = new Spiel();
		s.play(1, KeyCode.N);
		s.play(1);
		Assert.Equal(2, s.cars.autoSelect.id);
		Assert.Same(s.auto(2), s.cars.autoSelect.ac);
		s.play(500);
		Transform cam = s.scene.mainCamera.transform, laster = s.auto(2).transform;
		Assert.Same(laster, s.scene.camCon.trackObject);
		Assert.InRange(Vector3.Angle(cam.forward, laster.position - cam.position), 0f, 15f);
	}

	[Fact]
	public void CKeyChangesTheControlModeWithATimedMessage()
	{
		Spiel s = new Spiel();
		s.play(1, KeyCode.C);
		Assert.Equal(2, Game.Controls.fingersUsed);
		Assert.Equal("Two-Finger control mode selected", s.gui.message.text);
		s.play(1); s.play(1, KeyCode.C);
		Assert.Equal(3, Game.Controls.fingersUsed);
		// The two-finger text was set 100 frames ago (1 + 1 + 98) and still shows, as the third
		// mode sets no text.
		s.play(98);
		Assert.Equal("Two-Finger control mode selected", s.gui.message.text);
		// the next message comes in the frame after the last one timed out
		s.play(1, KeyCode.C);
		Assert.Equal("One-Finger control mode selected", s.gui.message.text);
		s.play(99);
		Assert.Equal("One-Finger control mode selected", s.gui.message.text);
		// The one-finger text stays for its own frame and 99 more, and is gone within three frames
		// after that.
		s.play(3);
		Assert.Equal("", s.gui.message.text);
	}

	[Fact]
	public void EscapeQuits()
	{
		Spiel s = new Spiel();
		s.play(1);
		Assert.False(EngineLoop.quit);
		s.play(1, KeyCode.Escape);
		Assert.True(EngineLoop.quit);
	}

	[Fact]
	public void IconsActAsTheirKeysAndLightWhileHeld()
	{
		Spiel s = new Spiel();
		s.play(1, KeyCode.UpArrow, KeyCode.C);
		Assert.Equal(1f, s.gui.arrowUp.color.a);
		Assert.Equal(0.4f, s.gui.arrowDn.color.a);
		Assert.True(s.gui.fillerC.enabled);
		// Three frames on IconA act as A, and C's filler goes out because C is no longer held.
		s.mouse(3, s.screen("IconA"));
		Assert.True(s.auto(1).autoCruise);
		Assert.False(s.gui.fillerC.enabled);
		s.play(1);
		Assert.True(s.gui.fillerA.enabled);
		Assert.False(EngineLoop.quit);
		s.mouse(1, s.screen("IconX"));
		Assert.True(EngineLoop.quit);
	}

	[Fact]
	public void ScaleClickSetsTheAimedSpeedAndTheNeedlesShowIt()
	{
		Spiel s = new Spiel();
		Vector3 at30 = s.skala(30);
		// 150 frames on the scale at 30 set the aim to 30 and the car's speed to 3, a tenth of it,
		// and put the needle on the clicked point.
		s.mouse(150, at30);
		Assert.Equal(3f, s.auto(1).fore.speed, 2);
		Assert.Equal(30f, s.gui.speedometer.speedAim, 2);
		Assert.Equal(30f, s.gui.speedometer.speedAc, 1);
		Vector3 nadel = s.screen("NadelIst");
		Assert.Equal(at30.y, nadel.y, 0);
		Assert.Equal(at30.x, nadel.x, 0);
		Assert.Equal(90f, s.gui.tachometer.needle.transform.localEulerAngles.z, 0);
		s.play(1);
		Assert.Equal(Vector3.zero, s.gui.speedometer.needleAim.transform.position);
	}

	[Fact]
	public void PointerDragSteersAndItsLengthSetsForwardOrReverse()
	{
		Spiel s = new Spiel();
		AutoController ac = s.auto(1);
		// Pressing at (640, 200) and dragging up to (600, 280) keeps the knob under the pointer at
		// x 600 and drives the car forward.
		s.mouse(1, new Vector3(640, 200, 0));
		s.mouse(120, new Vector3(600, 280, 0));
		Vector3 g1 = s.scene.guiCamera.WorldToScreenPoint(s.cars.pointer.joy.g1.transform.position);
		Assert.Equal(600f, g1.x, 1);
		Assert.InRange(ac.fore.speed, 7f, 7.5f);
		Assert.InRange(ac.transform.eulerAngles.y, 10f, 180f);
		s.play(1);
		Assert.Equal(Vector3.zero, s.cars.pointer.joy.g1.transform.position);
		s.play(100);
		// A drag down from y 300 to 150 reverses the car to its limit of -2.5.
		s.mouse(1, new Vector3(640, 300, 0));
		s.mouse(80, new Vector3(640, 150, 0));
		Assert.Equal(-2.5f, ac.fore.speed, 2);
	}

	[Fact]
	public void TouchScreenTakesTwoFingersAtOnce()
	{
		Spiel s = new Spiel(touch: true);
		Assert.Equal(2, Game.Controls.fingersUsed);
		Vector2 at40 = s.skala(40);
		// One finger holds the scale at 40 while the other drags, so a speed of 4 and the steering
		// come in the same frames.
		s.touch(1, at40, new Vector2(640, 200));
		s.touch(100, at40, new Vector2(600, 280));
		Assert.Equal(4f, s.auto(1).fore.speed, 2);
		Assert.InRange(s.auto(1).transform.eulerAngles.y, 10f, 180f);
	}

	[Fact]
	public void CameraClosesInOnTheSelectedCarAndTurnsToIt()
	{
		Spiel s = new Spiel();
		s.play(150);
		Transform cam = s.scene.mainCamera.transform, auto = s.auto(1).transform;
		// The camera ends 2.4 to 2.7 from the car and at least 1 above it, aiming within 2 degrees
		// at a point 0.6 above the car.
		Assert.InRange(Vector3.Distance(cam.position, auto.position), 2.4f, 2.7f);
		Assert.True(cam.position.y >= auto.position.y + 1);
		Assert.InRange(Vector3.Angle(cam.forward, auto.position + Vector3.up * 0.6f - cam.position), 0f, 2f);
		Transform sky = s.scene.camCon.skyCamera.transform;
		Assert.Equal(0f, Vector3.Angle(sky.forward, cam.forward), 2);
	}

	[Fact]
	public void DecoratorsAppearOnGroundAheadAndAreFreedBehind()
	{
		Spiel s = new Spiel();
		s.play(50);
		Camera cam = s.scene.mainCamera;
		GameObject[] d = s.scene.deco.dgobs;
		Vector3[] vorher = Array.ConvertAll(d, g => g.transform.position);
		Assert.Contains(d, g => g.activeSelf);
		foreach (GameObject g in Array.FindAll(d, g => g.activeSelf))
		{
			Assert.Equal(-0.05f, g.transform.position.y, 3);
			Assert.InRange(cam.WorldToViewportPoint(g.transform.position).z, 5f, 30f);
		}
		s.play(400, KeyCode.UpArrow);
		// After driving, no active decorator lies more than 4 behind the camera, and at least one
		// has moved along z.
		Assert.All(d, g => Assert.True(!g.activeSelf || cam.WorldToViewportPoint(g.transform.position).z >= -4));
		Assert.Contains(d, g => g.transform.position.z != vorher[Array.IndexOf(d, g)].z);
		// 450 frames in all give the clouds a yaw of 450 × 0.4 × 0.02 = 3.6 degrees.
		Assert.Equal(450 * 0.4f * 0.02f, s.scene.deco.wolken.transform.eulerAngles.y, 2);
	}

	[Fact]
	public void TruckBannerShowsANewSloganEveryFiveSeconds()
	{
		Spiel s = new Spiel();
		AutoBanner b = s.auto(2).banner;
		// 250 frames make the banner's five seconds: it is empty through frame 249, filled on
		// frame 250, and changed 250 frames later.
		s.play(249);
		Assert.Equal("", b.r1.tmesh.text + b.r2.tmesh.text + b.r3.tmesh.text);
		s.play(1);
		string erste = b.r1.tmesh.text + "/" + b.r2.tmesh.text + "/" + b.r3.tmesh.text;
		Assert.NotEqual("//", erste);
		s.play(250);
		Assert.NotEqual(erste, b.r1.tmesh.text + "/" + b.r2.tmesh.text + "/" + b.r3.tmesh.text);
		Assert.Equal("", s.auto(1).banner.r1.tmesh.text);
	}

	[Fact]
	public void FpsTextShowsTheFramesOfTheLastSecond()
	{
		Spiel s = new Spiel();
		s.play(49);
		Assert.Equal("", s.cars.frame.fpsValue.text);
		s.play(1);
		Assert.Equal("50", s.cars.frame.fpsValue.text);
		s.play(50);
		Assert.Equal("50", s.cars.frame.fpsValue.text);
	}

	[Fact]
	public void SelectedCarInTheHallSwitchesTheShoreGroundOffAndOn()
	{
		Spiel s = new Spiel();
		Transform t = s.auto(1).transform;
		while (t.position.z < 38) s.play(1, KeyCode.UpArrow);
		Assert.False(s.scene.see.uferBoden.enabled);
		while (t.position.z < 44) s.play(1, KeyCode.UpArrow);
		Assert.True(s.scene.see.uferBoden.enabled);
	}

	[Fact]
	public void BillboardCameraKeepsItsRangeOnTheMainCamerasSide()
	{
		Spiel s = new Spiel();
		s.play(20);
		RenderScript r = s.scene.render;
		Vector3 zurKamera = r.mainCam.transform.position - r.renderQuad.transform.position;
		zurKamera = new Vector3(zurKamera.x, 0, zurKamera.z).normalized;
		Vector3 rc = r.renderCam.transform.position - r.renderObject.transform.position;
		// √40 ≈ 6.325 is a level distance, since the offset lies along the horizontal direction to
		// the main camera.
		Assert.Equal(Math.Sqrt(40), rc.magnitude, 3);
		Assert.Equal(0f, Vector3.Angle(rc.normalized, zurKamera), 1);
		Assert.Equal(0f, Vector3.Angle(r.renderCam.transform.forward, r.renderObject.transform.position + Vector3.up * 2.1f - r.renderCam.transform.position), 1);
		Assert.Equal(180f, Vector3.Angle(r.renderQuad.transform.forward, zurKamera), 1);
	}

	[Fact]
	public void AdsComeOnTheTimerAndAtOnceWhenAskedFor()
	{
		Spiel s = new Spiel();
		int vorher = Appodeal.asked;
		s.play(145);
		Assert.Equal(vorher, Appodeal.asked);
		var ausgabe = new System.IO.StringWriter();
		System.IO.TextWriter konsole = Console.Out;
		// The console writer is swapped to catch the service's log line and is restored before any
		// assert can fail.
		Console.SetOut(ausgabe);
		s.play(10);
		Console.SetOut(konsole);
		Assert.Equal(vorher + 1, Appodeal.asked);
		Assert.Contains("type 2 was asked for; the service is initialised", ausgabe.ToString());
		// The first ad came in frames 146 to 155, so the second must come in frames 646 to 655.
		s.play(490);
		Assert.Equal(vorher + 1, Appodeal.asked);
		s.play(10);
		Assert.Equal(vorher + 2, Appodeal.asked);
		s.scene.adv.showADV();
		Assert.Equal(vorher + 3, Appodeal.asked);
	}

	[Fact]
	public void ShadowsLieOnTheGroundUnderTheCarAndHideWithoutGround()
	{
		Spiel s = new Spiel();
		s.play(1);
		AutoShadow s1 = s.auto(1).shadows.s1;
		Assert.True(s1.render.enabled);
		// One frame in, the first shadow lies at (5, 0.11, 20.3) facing up, and at x 200 both
		// shadows hide.
		Assert.Equal(0f, Vector3.Distance(new Vector3(5, 0.11f, 20.3f), s1.gob.transform.position), 3);
		Assert.Equal(0f, Vector3.Angle(Vector3.up, s1.gob.transform.forward), 1);
		s.auto(1).transform.position = new Vector3(200, 0.1f, 20);
		s.play(1);
		Assert.False(s1.render.enabled || s.auto(1).shadows.s2.render.enabled);
	}

	[Fact]
	public void GuiItemsMoveInwardOnNarrowAndOutwardOnWideScreens()
	{
		Spiel s = new Spiel(width: 1024, height: 768);
		// At 1024 × 768 the two groups move in to 5.775 and −5.275, and at 2560 × 1080 the right
		// one moves out to about 10.967.
		Assert.Equal(8 - 2.225f, GameObject.Find("GuiRechts").transform.localPosition.x, 3);
		Assert.Equal(-7.5f + 2.225f, GameObject.Find("GuiLinks").transform.localPosition.x, 3);
		s = new Spiel(width: 2560, height: 1080);
		Assert.Equal(8 + 8.9f / 3, GameObject.Find("GuiRechts").transform.localPosition.x, 3);
	}
}
