// Stand-in for the Unity engine: Camera (settings, main, and projection math; renders nothing).
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] float m_FieldOfView = 60f;
        [SerializeField] float m_FarClipPlane = 1000f;
        [SerializeField] Color m_BackgroundColor = new Color(49f / 255f, 77f / 255f, 121f / 255f, 5f / 255f);
        [SerializeField] bool m_LayerCullSpherical;
        [SerializeField] float[] m_LayerCullDistances = new float[32];
        // Not serialized, so a camera never gets a placeholder target texture.
        [NonSerialized] RenderTexture m_TargetTexture;

        /// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                    if (c != null && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
        public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
        public bool layerCullSpherical { get { return m_LayerCullSpherical; } set { m_LayerCullSpherical = value; } }
        public float[] layerCullDistances { get { return m_LayerCullDistances; } set { m_LayerCullDistances = value; } }
        public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }

        /// <summary>Nothing is drawn.</summary>
        public void Render() { }

        /// <summary>x, y in 0..1 across the (perspective, full-screen) view; z is the distance in front of the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float hh = (float)Math.Tan(m_FieldOfView * Mathf.Deg2Rad / 2f);
            float hw = hh * Screen.width / Screen.height;
            float z = p.z == 0f ? 1E-07f : p.z;
            return new Vector3(0.5f + p.x / (z * hw) * 0.5f, 0.5f + p.y / (z * hh) * 0.5f, p.z);
        }
    }
}
