// Engine stand-in: Camera. Perspective projection from the transform (position and rotation; the camera
// looks along its forward), used for the point conversions and rays; nothing is rendered. Live cameras are kept in a list through the core's enable hooks.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3 }

	public class Camera : Behaviour
	{
		static readonly List<Camera> liveCameras = new List<Camera>();

		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
		public RenderTexture targetTexture;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		float fixedAspect = -1f;

		// The first live camera tagged "MainCamera"; without one, the first live camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera camera in liveCameras)
				{
					if (camera == null) continue;
					if (camera.gameObject.tag == "MainCamera") return camera;
					if (first == null) first = camera;
				}
				return first;
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> result = new List<Camera>();
				foreach (Camera camera in liveCameras) if (camera != null) result.Add(camera);
				return result.ToArray();
			}
		}

		internal override void EngineEnable()
		{
			if (!liveCameras.Contains(this)) liveCameras.Add(this);
		}

		internal override void EngineDisable()
		{
			liveCameras.Remove(this);
		}

		// Engine.Reset (tests).
		internal static void InternalReset()
		{
			liveCameras.Clear();
		}

		public int pixelWidth
		{
			get { return (int)Math.Round((targetTexture != null ? targetTexture.width : Screen.width) * rect.width); }
		}

		public int pixelHeight
		{
			get { return (int)Math.Round((targetTexture != null ? targetTexture.height : Screen.height) * rect.height); }
		}

		public Rect pixelRect
		{
			get
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width;
				float h = targetTexture != null ? targetTexture.height : Screen.height;
				return new Rect(rect.x * w, rect.y * h, pixelWidth, pixelHeight);
			}
		}

		// Width over height of the pixel rect unless set.
		public float aspect
		{
			get
			{
				if (fixedAspect > 0f) return fixedAspect;
				return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;
			}
			set { fixedAspect = value; }
		}

		// Half the view's height at distance 1.
		float HalfHeight { get { return (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0); } }

		Vector3 ToCamera(Vector3 world)
		{
			return Quaternion.Inverse(transform.rotation) * (world - transform.position);
		}

		Vector3 ToWorld(Vector3 local)
		{
			return transform.position + transform.rotation * local;
		}

		// x, y in 0..1 across the view (0,0 bottom left); z is the distance along the view direction.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = ToCamera(position);
			float halfHeight = HalfHeight;
			float halfWidth = halfHeight * aspect;
			float z = Math.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
			return new Vector3(0.5f + local.x / (z * halfWidth) * 0.5f, 0.5f + local.y / (z * halfHeight) * 0.5f, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfHeight = HalfHeight;
			float halfWidth = halfHeight * aspect;
			float scale = position.z;
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfWidth * scale, (position.y - 0.5f) * 2f * halfHeight * scale, position.z);
			return ToWorld(local);
		}

		// Pixels, y from the bottom of the screen; z is the distance along the view direction.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect pixels = pixelRect;
			return new Vector3(pixels.x + position.x * pixels.width, pixels.y + position.y * pixels.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect pixels = pixelRect;
			return new Vector3((position.x - pixels.x) / pixels.width, (position.y - pixels.y) / pixels.height, position.z);
		}

		// From the near plane through the point, away from the eye.
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 direction = origin - transform.position;
			return new Ray(origin, direction.normalized);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}

		public void Render()
		{
		}

		public void RenderWithShader(Shader shader, string replacementTag)
		{
		}
	}
}
