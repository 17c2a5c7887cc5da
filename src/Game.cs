/*
 * Global static settings for graphics and controls, read without instances; they start at false or
 * zero.
 */
using UnityEngine;

public static class Game {
	public static class Grafix {		//	uses static attributes
		public static bool useShadowSprites;
		public static bool useGroundDecoration;
		public static int fillRate;
		public static int shaderLevel;
	}
	public static class Controls {
		public static bool touchSupport;
		public static int fingersUsed;
	}
}
