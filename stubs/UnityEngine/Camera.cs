// Stand-in for UnityEngine.Camera: a perspective view from its transform onto the screen, and the render pass the host runs.
using System.Collections.Generic;

namespace UnityEngine {
	public class Camera : Behaviour {
		static readonly List<Camera> all = new List<Camera> ();

		public float fieldOfView = 60f;
		float nearClipPlane = 0.3f;
		float farClipPlane = 1000f;
		public Color backgroundColor = new Color (0.19215687f, 0.3019608f, 0.4745098f, 0f);
		// The layers it draws (the host keeps its cameras apart with this).
		public int cullingMask = -1;
		// The part of the screen it draws to, as fractions of the screen.
		Rect viewport = new Rect (0f, 0f, 1f, 1f);
		bool customCulling;
		Matrix4x4 culling;

		Camera () {
			all.Add (this);
		}

		// The first enabled camera tagged "MainCamera" on an active object.
		public static Camera main {
			get {
				all.RemoveAll (c => c.destroyed);
				foreach (Camera c in all)
					if (c.enabled && c.gameObject.activeInHierarchy && c.tag == "MainCamera")
						return c;
				return null;
			}
		}

		// The camera rendering right now (during Host.Render), else null.
		public static Camera current { get; private set; }

		public Rect pixelRect {
			get { return new Rect (viewport.x * Screen.width, viewport.y * Screen.height, viewport.width * Screen.width, viewport.height * Screen.height); }
			set { viewport = new Rect (value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}

		float aspect {
			get {
				Rect r = pixelRect;
				return r.height == 0f ? 1f : r.width / r.height;
			}
		}

		// World to the camera's space: right, up and backwards (the view looks down -z).
		public Matrix4x4 worldToCameraMatrix {
			get {
				Quaternion rot = transform.rotation;
				Vector3 pos = transform.position;
				Vector3 right = rot * Vector3.right, up = rot * Vector3.up, back = rot * Vector3.back;
				Matrix4x4 m = Matrix4x4.identity;
				m.m00 = right.x; m.m01 = right.y; m.m02 = right.z; m.m03 = -Vector3.Dot (right, pos);
				m.m10 = up.x; m.m11 = up.y; m.m12 = up.z; m.m13 = -Vector3.Dot (up, pos);
				m.m20 = back.x; m.m21 = back.y; m.m22 = back.z; m.m23 = -Vector3.Dot (back, pos);
				return m;
			}
		}

		// The OpenGL-style perspective of fieldOfView (vertical), the pixel rect's aspect and the clip planes.
		internal Matrix4x4 projectionMatrix {
			get {
				float f = 1f / Mathf.Tan (fieldOfView * 0.5f * Mathf.Deg2Rad);
				float near = nearClipPlane, far = farClipPlane;
				var m = new Matrix4x4 ();
				m.m00 = f / aspect;
				m.m11 = f;
				m.m22 = -(far + near) / (far - near);
				m.m23 = -2f * far * near / (far - near);
				m.m32 = -1f;
				return m;
			}
		}

		// Projection times view, until something sets its own.
		public Matrix4x4 cullingMatrix {
			get { return customCulling ? culling : projectionMatrix * worldToCameraMatrix; }
			set {
				culling = value;
				customCulling = true;
			}
		}

		// x and y from 0 to 1 across the camera's view (bottom left is 0,0); z is the distance in
		// front of the camera.
		public Vector3 WorldToViewportPoint (Vector3 position) {
			Vector3 v = worldToCameraMatrix.MultiplyPoint3x4 (position);
			Matrix4x4 p = projectionMatrix;
			float w = -v.z;
			float x = (p.m00 * v.x + p.m01 * v.y + p.m02 * v.z) / w;
			float y = (p.m10 * v.x + p.m11 * v.y + p.m12 * v.z) / w;
			return new Vector3 ((x + 1f) * 0.5f, (y + 1f) * 0.5f, w);
		}

		// One render of every enabled camera on an active object: OnPreCull to the camera's scripts,
		// OnWillRenderObject to the scripts of each object with a renderer on a layer it draws, then
		// OnRenderObject to every script.
		internal static void RenderAll () {
			all.RemoveAll (c => c.destroyed);
			foreach (Camera cam in all.ToArray ()) {
				if (cam.destroyed || !cam.enabled || !cam.gameObject.activeInHierarchy)
					continue;
				current = cam;
				try {
					Send (cam.gameObject, "OnPreCull");
					foreach (GameObject go in Engine.objects.ToArray ())
						if (!go.destroyed && go.activeInHierarchy && (cam.cullingMask & (1 << go.layer)) != 0 && go.GetComponent<Renderer> () != null)
							Send (go, "OnWillRenderObject");
					Engine.Broadcast ("OnRenderObject");
				} finally {
					current = null;
				}
			}
		}

		static void Send (GameObject go, string message) {
			foreach (Component c in go.components.ToArray ())
				if (c is MonoBehaviour mb && !mb.destroyed && mb.enabled && Engine.Has (mb, message))
					Engine.Call (mb, message);
		}
	}

	public static partial class Host {
		// Draws a frame: the render messages of each camera (call it after Step).
		public static void Render () {
			Camera.RenderAll ();
		}
	}
}
