// Part of the stand-in for the Unity engine: Camera (real projection math, nothing rendered) and Light.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> cameras = new List<Camera>();
        public Camera() { cameras.Add(this); }

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                cameras.RemoveAll(c => c == null);
                return cameras.Find(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));
            }
        }

        public float fieldOfView = 60f, nearClipPlane = 0.3f, orthographicSize = 5f;
        public bool orthographic;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        public Rect pixelRect
        {
            get
            {
                float w, h;
                TargetSize(out w, out h);
                return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
            }
            set
            {
                float w, h;
                TargetSize(out w, out h);
                rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
            }
        }
        // The size in pixels of what the camera renders to: its target texture, else the screen.
        void TargetSize(out float w, out float h)
        {
            w = targetTexture != null ? targetTexture.width : Screen.width;
            h = targetTexture != null ? targetTexture.height : Screen.height;
        }
        public float aspect { get { Rect r = pixelRect; return r.height == 0f ? 1f : r.width / r.height; } }

        /// <summary>
        /// Render does nothing here; Unity draws the camera's view into its target texture or the
        /// screen.
        /// </summary>
        public void Render() { }

        // Half extents of the view at distance 1 (perspective) or in world units (orthographic).
        Vector2 HalfSize(float distance)
        {
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = transform.InverseTransformDirection(position - transform.position);
            Vector2 half = HalfSize(v.z);
            Rect r = pixelRect;
            return new Vector3(r.x + (v.x / half.x + 1f) * 0.5f * r.width, r.y + (v.y / half.y + 1f) * 0.5f * r.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect r = pixelRect;
            Vector2 half = HalfSize(position.z);
            var v = new Vector3(((position.x - r.x) / r.width * 2f - 1f) * half.x, ((position.y - r.y) / r.height * 2f - 1f) * half.y, position.z);
            return transform.position + transform.TransformDirection(v);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f, range = 10f;
    }
}
