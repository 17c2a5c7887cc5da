/*
 * Stand-in for the engine's input: keys, the left mouse button and touches, all fed by the host
 * before each frame. A thing counts as pressed down only in the first frame that it is held.
 */
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { A, C, L, N, R, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, Keypad4, Keypad5, Keypad6, Keypad8 }

	public enum TouchPhase { Began, Moved, Stationary }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		static HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();
		static bool mouse, mouseBefore;
		static Vector2[] fingers = new Vector2[0], fingersBefore = new Vector2[0];

		public static bool touchSupported;
		public static Vector3 mousePosition;

		/// the host's part: what is held in the coming frame; mouseAt null where the button is up
		public static void feed(IEnumerable<KeyCode> held, Vector3? mouseAt, Vector2[] touchesAt)
		{
			keys = new HashSet<KeyCode>(held);
			mouse = mouseAt.HasValue;
			if (mouse) mousePosition = mouseAt.Value;
			fingers = touchesAt;
		}

		internal static void endFrame()
		{
			keysBefore = new HashSet<KeyCode>(keys);
			mouseBefore = mouse;
			fingersBefore = fingers;
		}

		internal static void reset()
		{
			feed(new KeyCode[0], null, new Vector2[0]);
			endFrame();
			touchSupported = false;
		}

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !keysBefore.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 0 && mouse; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouse && !mouseBefore; }

		public static int touchCount { get { return fingers.Length; } }
		public static Touch[] touches
		{
			get
			{
				var t = new Touch[fingers.Length];
				for (int i = 0; i < t.Length; i++)
				{
					bool began = i >= fingersBefore.Length;
					bool moved = !began && (fingers[i].x != fingersBefore[i].x || fingers[i].y != fingersBefore[i].y);
					t[i] = new Touch { position = fingers[i], phase = began ? TouchPhase.Began : moved ? TouchPhase.Moved : TouchPhase.Stationary };
				}
				return t;
			}
		}
	}
}
