// Stand-in for Unity engine: only the members this game calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A perspective camera looking along its transform's forward axis; screen points are in
    // pixels from the bottom left, their z the distance in front of the camera. Nothing is drawn.
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public int cullingMask { get; set; } = -1;
        public RenderTexture targetTexture { get; set; }
        // An orthographic camera (set in its scene) sees orthographicSize world units above and
        // below its centre at any depth.
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;

        // The first enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in allCameras)
                {
                    if (c.tag == "MainCamera") return c;
                }
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> cameras = new List<Camera>();
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                {
                    if (c != null && c.isActiveAndEnabled) cameras.Add(c);
                }
                return cameras.ToArray();
            }
        }

        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        public float aspect { get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; } }

        public void Render() { }

        private float TanHalfFov { get { return (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }

        // Viewport (0..1) and depth to world.
        private Vector3 ViewportToWorld(float vx, float vy, float depth)
        {
            float h = orthographic ? orthographicSize : TanHalfFov * depth;
            Vector3 local = new Vector3((vx * 2f - 1f) * h * aspect, (vy * 2f - 1f) * h, depth);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorld(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = orthographic ? orthographicSize : TanHalfFov * local.z;
            float vx = (local.x / (h * aspect) + 1f) * 0.5f;
            float vy = (local.y / h + 1f) * 0.5f;
            return new Vector3(vx * pixelWidth, vy * pixelHeight, local.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 screen = WorldToScreenPoint(position);
            return new Vector3(screen.x / pixelWidth, screen.y / pixelHeight, screen.z);
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 near = ViewportToWorld(position.x, position.y, nearClipPlane);
            return new Ray(near, orthographic ? transform.rotation * Vector3.forward : near - transform.position);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(new Vector3(position.x / pixelWidth, position.y / pixelHeight, 0f));
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public float scaleFactor { get; set; } = 1f;

        public static void ForceUpdateCanvases() { }
    }

    public static class RectTransformUtility
    {
        // Without a camera the canvas is an overlay: world units are pixels.
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
            return cam.WorldToScreenPoint(worldPoint);
        }
    }
}
