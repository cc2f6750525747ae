// Stand-in for UnityEngine.Camera (engine): orthographic camera maths from its position, orthographicSize and the Screen size.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> all = new List<Camera>();
        public Camera() { all.Add(this); }
        // The first enabled, active camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c == null);
                foreach (var c in all)
                    if (c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
        float? aspectValue;
        public float orthographicSize { get; set; } = 5f;
        public float aspect { get => aspectValue ?? (Screen.height > 0 ? (float)Screen.width / Screen.height : 1f); set => aspectValue = value; }
        /// <summary>
        /// This treats the camera as orthographic and unrotated; Unity also applies the camera's
        /// rotation and, for perspective cameras, the projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * orthographicSize * aspect, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
        }
    }
}
