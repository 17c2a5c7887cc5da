/*
 * Checks the edge cases behind the game tests: the speed limits and the wall stop, wrapping car
 * selection, both parts of the speedometer scale, the road map's cells and bounds, a car that is
 * not selected, and the third control mode.
 */
using System;
using UnityEngine;
using Xunit;

/// The rules, branches and error paths that the jobs rest on.
public class RuleTests
{
	[Fact]
	public void CarReversesToItsLimitAndItsBumperStopsItAtTheWall()
	{
		Spiel s = new Spiel();
		s.play(1, KeyCode.N); s.play(1); s.play(1, KeyCode.N);
		AutoController ac = s.auto(3);
		s.play(150, KeyCode.DownArrow);
		Assert.Equal(-2.5f, ac.fore.speed, 2);
		Assert.InRange(ac.transform.position.z, -15f, -10f);
		// The car drives on until the bumper reports contact, for at most 1000 frames, then pushes
		// 15 more frames into the wall.
		for (int i = 0; i < 1000 && ac.contacts.bumper.x == 0; i++) s.play(1, KeyCode.UpArrow);
		s.play(15, KeyCode.UpArrow);
		Assert.InRange(ac.fore.speed, 0f, 1f);
		s.play(30);
		Assert.Equal(0f, ac.fore.speed);
		Assert.InRange(ac.transform.position.z, -39.5f, -38.5f);
	}

	[Fact]
	public void NextCarWrapsFromTheLastToTheFirst()
	{
		Spiel s = new Spiel();
		for (int i = 0; i < 3; i++) { s.play(1, KeyCode.N); s.play(1); }
		Assert.Equal(1, s.cars.autoSelect.id);
		Assert.Same(s.auto(1).transform, s.scene.camCon.trackObject);
	}

	[Fact]
	public void SpeedometerArcAndUpperStraightMapSpeedsBothWays()
	{
		Spiel s = new Spiel();
		Vector3 mitte = s.screen("Pivot3");
		double a = 40 * Math.PI / 180;
		// A point 40 degrees above the left horizontal on the arc around Pivot3 stands for 60, and
		// a point one fifth of the way from Pivot4 to Pivot5 stands for 72.
		Vector3 at60 = mitte + new Vector3(-(float)Math.Cos(a), (float)Math.Sin(a), 0) * Vector3.Distance(s.screen("Pivot2"), mitte);
		Vector3 p4 = s.screen("Pivot4");
		Vector3 at72 = p4 + (s.screen("Pivot5") - p4) * 0.2f;
		foreach (var (at, speed) in new[] { (at60, 60f), (at72, 72f) })
		{
			s.mouse(200, at);
			Assert.Equal(speed, s.gui.speedometer.speedAim, 1);
			Assert.Equal(speed / 10, s.auto(1).fore.speed, 2);
			Vector3 nadel = s.screen("NadelIst");
			// The needle must lie within half a pixel of the clicked point, with z ignored.
			Assert.Equal(0f, Vector3.Distance(at, new Vector3(nadel.x, nadel.y, at.z)), 0);
		}
	}

	[Fact]
	public void RoadMapFilesARoadIntoTheCellsAroundItAndHasNoCellOutsideTheGrid()
	{
		Spiel s = new Spiel();
		StrassenKarte k = s.cars.karte;
		// a road whose centre is the corner of four cells, as at the crossing
		GameObject strasse = GameObject.Find("StrasseKQuer6");
		foreach (int dx in new[] { -12, -2, 2, 12 })
			foreach (int dz in new[] { -12, -2, 2, 12 })
			{
				KartenFeld f = k.findeFeldAt(strasse.transform.position + new Vector3(dx, 0, dz));
				// Offsets of 2 land in the four cells meeting at the road's centre and must list
				// the road, while offsets of 12 land beyond them and must not.
				Assert.Equal(Math.Abs(dx) < 10 && Math.Abs(dz) < 10, f.strassen.Contains(strasse));
			}
		Assert.Null(k.findeFeldAt(new Vector3(-61, 0, 0)));
		Assert.Null(k.findeFeldAt(new Vector3(60, 0, 0)));
		Assert.Null(k.findeFeldAt(new Vector3(0, 0, 180)));
	}

	[Fact]
	public void CarNotSelectedInTheHallChangesNothing()
	{
		Spiel s = new Spiel();
		Transform t = s.auto(1).transform;
		s.play(1, KeyCode.A); s.play(1); s.play(1, KeyCode.N);
		// Car 1 cruises on alone after N selects car 2, and reaching z 40 in the hall leaves the
		// shore ground on.
		for (int i = 0; i < 1000 && t.position.z < 40; i++) s.play(1);
		Assert.InRange(t.position.z, 40f, 41f);
		Assert.True(s.scene.see.uferBoden.enabled);
	}

	[Fact]
	public void ThirdControlModeShowsNoMessageAndTheScaleDrivesNothing()
	{
		Spiel s = new Spiel();
		s.play(1, KeyCode.C); s.play(150); s.play(1, KeyCode.C);
		Assert.Equal(3, Game.Controls.fingersUsed);
		Assert.Equal("", s.gui.message.text);
		// Mode 3 takes the scale click as an aim of 40 but leaves the car's speed at 0.
		s.mouse(100, s.skala(40));
		Assert.Equal(40f, s.gui.speedometer.speedAim, 1);
		Assert.Equal(0f, s.auto(1).fore.speed);
		s.play(1, KeyCode.C);
		Assert.Equal("One-Finger control mode selected", s.gui.message.text);
	}
}
