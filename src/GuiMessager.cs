/*
 * Shows timed messages through one shared static TextMesh, which must be assigned before
 * updateText runs. setText stores the text and start time, then updateText, called each frame,
 * writes it once and clears it after the duration. eventHide starts true, so the first update
 * clears the mesh, unless a message waits: setText drops a pending clear.
 */
using UnityEngine;

[System.Serializable]
public class GuiMessager {

public static string text;
public static TextMesh tmesh;		//	Text\MessageText

private static float timeStart;
private static float timeDelta;
private static bool eventShow = false;
private static bool eventHide = true;
private static bool timerEnabled = false;

public static void setText(float Duration, string Text) {
	text = Text;
	timeDelta = Duration;		//	if time = Mathf.Infinity, text stays forever
	timeStart = Time.time;		//	until overwritten with empty text
	timerEnabled = true;
	eventShow = true;
	eventHide = false;
}
public static void updateText() {
	if (eventShow) {
		eventShow = false;
		tmesh.text = text;
	}
	if (eventHide) {
		eventHide = false;
		tmesh.text = string.Empty;
	}
	if (timerEnabled) {
		if(Time.time - timeStart >= timeDelta)	{
			timerEnabled = false;
			eventHide = true;
		}
	}
}
}
