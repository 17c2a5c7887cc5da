/*
 * Stand-in for the engine's camera: perspective and orthographic projection between world,
 * viewport and screen points, the screen's size taken from Screen. It draws nothing.
 */
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public bool orthographic;
		public float orthographicSize = 5;

		// half the view's height at the given depth
		float halfHeight(float depth)
		{
			return orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Math.PI / 360);
		}
		float aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 l = Quaternion.inverse(transform.rotation) * (position - transform.position);
			float h = halfHeight(l.z);
			return new Vector3(l.x / (h * aspect) / 2 + 0.5f, l.y / h / 2 + 0.5f, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = halfHeight(position.z);
			Vector3 l = new Vector3((position.x - 0.5f) * 2 * h * aspect, (position.y - 0.5f) * 2 * h, position.z);
			return transform.position + transform.rotation * l;
		}
		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

		/// <summary>
		/// The perspective ray starts at the camera's position, where Unity's starts on the near
		/// clip plane.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, 1));
			Vector3 near = orthographic ? ScreenToWorldPoint(new Vector3(position.x, position.y, 0)) : transform.position;
			return new Ray(near, far - near);
		}
	}
}
