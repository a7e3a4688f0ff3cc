// Stand-in for the Unity engine: Camera (screen/world mapping, no rendering) and colliders (bounds only, no physics).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; }
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture { get; set; }
        public bool useOcclusionCulling { get; set; } = true;

        private int TargetWidth => targetTexture != null ? targetTexture.width : Screen.width;
        private int TargetHeight => targetTexture != null ? targetTexture.height : Screen.height;
        public Rect pixelRect
        {
            get => new Rect(rect.x * TargetWidth, rect.y * TargetHeight, rect.width * TargetWidth, rect.height * TargetHeight);
            set => rect = new Rect(value.x / TargetWidth, value.y / TargetHeight, value.width / TargetWidth, value.height / TargetHeight);
        }
        public int pixelWidth => (int)pixelRect.width;
        public int pixelHeight => (int)pixelRect.height;
        public float aspect => pixelRect.height > 0f ? pixelRect.width / pixelRect.height : 1f;

        /// The camera tagged MainCamera (the first enabled camera on an active object if none is tagged).
        public static Camera main
        {
            get
            {
                // Unity gives null when no camera carries the MainCamera tag, and it has no
                // fallback.
                Camera lFirst = null;
                foreach (Camera c in allCameras)
                {
                    if (c.CompareTag("MainCamera")) return c;
                    lFirst ??= c;
                }
                return lFirst;
            }
        }
        /// <summary>
        /// Unity's current is the camera that is rendering at that moment, while here it is always
        /// main.
        /// </summary>
        public static Camera current => main;
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> lCameras = new List<Camera>();
                foreach (Object o in Engine.FindLive(typeof(Camera), false)) if (((Camera)o).enabled) lCameras.Add((Camera)o);
                return lCameras.ToArray();
            }
        }
        public static int allCamerasCount => allCameras.Length;

        private float HalfHeight(float aDistance) => orthographic ? orthographicSize : aDistance * (float)Math.Tan(fieldOfView * Math.PI / 360.0);

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float lHalfHeight = HalfHeight(position.z);
            Vector3 lLocal = new Vector3((position.x * 2f - 1f) * lHalfHeight * aspect, (position.y * 2f - 1f) * lHalfHeight, position.z);
            return transform.position + transform.rotation * lLocal;
        }
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 lLocal = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float lHalfHeight = HalfHeight(lLocal.z);
            if (lHalfHeight == 0f) return new Vector3(0.5f, 0.5f, lLocal.z);
            return new Vector3((lLocal.x / (lHalfHeight * aspect) + 1f) / 2f, (lLocal.y / lHalfHeight + 1f) / 2f, lLocal.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect lPixels = pixelRect;
            return new Vector3((position.x - lPixels.x) / lPixels.width, (position.y - lPixels.y) / lPixels.height, position.z);
        }
        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect lPixels = pixelRect;
            return new Vector3(lPixels.x + position.x * lPixels.width, lPixels.y + position.y * lPixels.height, position.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));
        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));
        /// <summary>
        /// Render draws nothing.
        /// </summary>
        public void Render() { }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                // Rotation is ignored, so a rotated box keeps its unrotated size, whereas Unity's
                // world bounds grow to enclose the rotated box.
                Vector3 lSize = Vector3.Scale(size, transform.lossyScale);
                return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(lSize.x), Math.Abs(lSize.y), Math.Abs(lSize.z)));
            }
        }
    }
}
