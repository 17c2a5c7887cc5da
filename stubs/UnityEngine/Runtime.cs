/*
 * Stand-in for the engine's runtime facts: time, screen, system and application, logging and the
 * inspector attribute. It runs as the editor's play mode does.
 */
using System;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Screen
	{
		// set by the host
		public static int width = 1280;
		public static int height = 720;
	}

	public static class SystemInfo
	{
		public static int graphicsPixelFillrate { get { return -1; } }
		public static int graphicsShaderLevel { get { return 30; } }
	}

	public static class Application
	{
		public static bool isEditor { get { return true; } }
		public static bool isMobilePlatform { get { return false; } }
		public static bool isWebPlayer { get { return false; } }
		internal static bool quitting;
		public static void Quit() { quitting = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }
}
