// Stand-in for Unity's engine API (UnityEngine): Camera.
using System;

namespace UnityEngine
{
	// An orthographic camera at its transform, filling the screen.
	public class Camera : Behaviour
	{
		/// <summary>
		/// The projections below ignore this; a new Unity camera is perspective.
		/// </summary>
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		float aspectSet = -1f;

		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in Engine.objects)
				{
					Camera cam = go.destroyed || !go.activeInHierarchy ? null : go.GetComponent<Camera>();
					if (cam == null || !cam.enabled)
						continue;
					if (go.tag == "MainCamera")
						return cam;
					first = first ?? cam;
				}
				// With no enabled camera tagged MainCamera this falls back to the first enabled
				// one; Unity's Camera.main gives null then.
				return first;
			}
		}

		public float aspect { get { return aspectSet > 0 ? aspectSet : Screen.width / (float)Screen.height; } set { aspectSet = value; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(l.x / (2f * orthographicSize * aspect) + 0.5f, l.y / (2f * orthographicSize) + 0.5f, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2f * orthographicSize * aspect, (v.y - 0.5f) * 2f * orthographicSize, v.z);
		}
		public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z); }
		public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
		public Ray ViewportPointToRay(Vector3 v) { return new Ray(ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane)), transform.forward); }
		public Ray ScreenPointToRay(Vector3 s) { return ViewportPointToRay(ScreenToViewportPoint(s)); }
	}
}
