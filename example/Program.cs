/*
 * The host's part: lays out the scene and plays it through the engine stand-in's frame loop, with
 * input from a script, the file that the argument names or standard input. Each line
 * "FRAMES WORD..." holds, for that many frames, the keys named (KeyCode names), "mouse X Y" (the
 * left button held at that screen point) and "touch X Y" (one finger each); "#" starts a comment.
 * Options: --touch for a touch screen, --screen WxH for the screen size. After each line it prints
 * what a player would see. It ends at the script's end, or when the game quits.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using AppodealAds.Unity.Api;

static class Program
{
	static int Main(string[] args)
	{
		string file = null;
		EngineLoop.reset();
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--touch") Input.touchSupported = true;
			else if (args[i] == "--screen" && i + 1 < args.Length)
			{
				string[] wh = args[++i].Split('x');
				Screen.width = int.Parse(wh[0]);
				Screen.height = int.Parse(wh[1]);
			}
			else file = args[i];
		}
		Scene scene = new Scene();
		EngineLoop.start();

		TextReader reader = file == null ? Console.In : File.OpenText(file);
		string line;
		int lineNumber = 0;
		while (!EngineLoop.quit && (line = reader.ReadLine()) != null)
		{
			lineNumber++;
			if (line.Contains('#')) line = line.Substring(0, line.IndexOf('#'));
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			var keys = new List<KeyCode>();
			Vector3? mouse = null;
			var touches = new List<Vector2>();
			int frames;
			try
			{
				frames = int.Parse(words[0]);
				for (int i = 1; i < words.Length; i++)
				{
					if (words[i] == "mouse") mouse = new Vector3(number(words[++i]), number(words[++i]), 0);
					else if (words[i] == "touch") touches.Add(new Vector2(number(words[++i]), number(words[++i])));
					else keys.Add(Enum.Parse<KeyCode>(words[i]));
				}
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
			{
				Console.Error.WriteLine("line " + lineNumber + ": not understood: " + line.Trim());
				return 2;
			}
			for (int f = 0; f < frames && !EngineLoop.quit; f++)
			{
				Input.feed(keys, mouse, touches.ToArray());
				EngineLoop.frame();
			}
			Console.WriteLine("== line " + lineNumber + ": " + line.Trim());
			show(scene);
		}
		if (EngineLoop.quit) Console.WriteLine("== the game quit");
		return 0;
	}

	static float number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	static string f(float value) { return value == Mathf.Infinity ? "-" : value.ToString("0.0", CultureInfo.InvariantCulture); }

	static void show(Scene scene)
	{
		CarsController cc = scene.carsCon;
		GuiController gui = scene.guiCon;
		Console.WriteLine("time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s, selected car " + cc.autoSelect.id
		                  + ", message \"" + gui.message.text + "\", fps " + cc.frame.fpsValue.text);
		foreach (AutoController ac in scene.autos)
		{
			Transform t = ac.transform;
			AutoBanner b = ac.banner;
			Console.WriteLine("  " + ac.id + " " + ac.gameObject.name + " at " + t.position.ToString("0.00") + " heading " + f(t.eulerAngles.y)
			                  + ", speed " + f(ac.fore.speed) + ", turn " + f(ac.turn.speed)
			                  + ", autopilot " + (ac.autoCruise ? "on" : "off") + ", lights " + (ac.headLights ? "on" : "off")
			                  + ", target on " + (ac.ziel.strasse == null ? "-" : ac.ziel.strasse.name)
			                  + (b.enabled ? ", banner \"" + b.r1.tmesh.text + "/" + b.r2.tmesh.text + "/" + b.r3.tmesh.text + "\"" : ""));
		}
		string lit = (gui.arrowLt.color.a == 1 ? " Left" : "") + (gui.arrowRt.color.a == 1 ? " Right" : "")
		             + (gui.arrowUp.color.a == 1 ? " Up" : "") + (gui.arrowDn.color.a == 1 ? " Down" : "")
		             + (gui.fillerA.enabled ? " A" : "") + (gui.fillerN.enabled ? " N" : "") + (gui.fillerL.enabled ? " L" : "")
		             + (gui.fillerR.enabled ? " R" : "") + (gui.fillerC.enabled ? " C" : "");
		Console.WriteLine("  lit icons:" + (lit == "" ? " none" : lit) + "; speedometer " + f(gui.speedometer.speedAc)
		                  + ", aimed " + f(gui.speedometer.speedAim) + ", tachometer needle " + f(gui.tachometer.needle.transform.localEulerAngles.z));
		Transform lichter = scene.ampel.transform.FindChild("Lichter");
		Console.WriteLine("  traffic light red " + lamp(lichter, "Rot") + " yellow " + lamp(lichter, "Gelb") + " green " + lamp(lichter, "Gruen")
		                  + "; uferBoden " + (scene.see.uferBoden.enabled ? "on" : "off")
		                  + "; decorators " + Array.FindAll(scene.deco.dgobs, d => d.activeSelf).Length + " active; ads asked for " + Appodeal.asked);
	}

	static string lamp(Transform lichter, string name) { return lichter.FindChild(name).GetComponent<MeshRenderer>().material.color.ToString(); }
}
