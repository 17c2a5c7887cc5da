/*
 * Stand-in for the engine's own frame loop. The host lays out a scene, calls start once and then
 * frame for each frame, feeding Input before it. Each frame advances Time by a fixed step, sends
 * the trigger messages where a trigger box meets another box, then runs every FixedUpdate and
 * every Update. Only active objects and enabled behaviours take part.
 */
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public const float step = 0.02f;
		static int frames;
		static HashSet<(BoxCollider, BoxCollider)> meeting = new HashSet<(BoxCollider, BoxCollider)>();

		public static bool quit { get { return Application.quitting; } }

		/// empties the scene and sets time, input and screen back
		public static void reset()
		{
			GameObject.scene.Clear();
			meeting.Clear();
			frames = 0;
			Time.time = 0; Time.deltaTime = 0;
			Input.reset();
			Screen.width = 1280; Screen.height = 720;
			Application.quitting = false;
		}

		public static void start()
		{
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>()) send(b, "Awake");
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>()) if (b.enabled) send(b, "Start");
		}

		/// does nothing once the game has quit
		public static void frame()
		{
			if (quit) return;
			frames++;
			Time.deltaTime = step;
			Time.time = (float)(frames * (double)step);
			sendTriggers();
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>()) if (b.enabled) send(b, "FixedUpdate");
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>()) if (b.enabled) send(b, "Update");
			Input.endFrame();
		}

		static void sendTriggers()
		{
			var now = new HashSet<(BoxCollider, BoxCollider)>();
			var boxes = new List<BoxCollider>(Object.FindObjectsOfType<BoxCollider>()).FindAll(b => b.enabled);
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
					if ((boxes[i].isTrigger || boxes[j].isTrigger) && boxes[i].meets(boxes[j]))
					{
						now.Add((boxes[i], boxes[j]));
						sendBoth(meeting.Contains((boxes[i], boxes[j])) ? "OnTriggerStay" : "OnTriggerEnter", boxes[i], boxes[j]);
					}
			foreach (var pair in meeting) if (!now.Contains(pair)) sendBoth("OnTriggerExit", pair.Item1, pair.Item2);
			meeting = now;
		}

		static void sendBoth(string message, BoxCollider a, BoxCollider b)
		{
			sendTo(a.gameObject, message, b);
			sendTo(b.gameObject, message, a);
		}
		static void sendTo(GameObject go, string message, Collider other)
		{
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour m && m.enabled) send(m, message, other);
		}

		// the scripts' message methods, private ones too, found by their names
		static void send(MonoBehaviour b, string message, params object[] args)
		{
			MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			try { m.Invoke(b, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}
	}
}
