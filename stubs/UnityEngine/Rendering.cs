/*
 * Stand-in for the Unity engine (UnityEngine): renderers, materials, textures, the animator and
 * cameras. Nothing is drawn; they keep the state that the scripts set and read.
 */
using System;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] list = new Material[0];

        public bool enabled = true;

        /// <summary>A copy of the array.</summary>
        public Material[] materials
        {
            get { return (Material[])list.Clone(); }
            set { list = (Material[])value.Clone(); }
        }

        public Material sharedMaterial
        {
            get { return list.Length > 0 ? list[0] : null; }
            set { list = new[] { value }; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])list.Clone(); }
            set { list = (Material[])value.Clone(); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset { get; set; }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
        }
    }

    /// <summary>No animation: Play records the state that was asked for.</summary>
    public class Animator : Behaviour
    {
        public string playedState;

        public void Play(string stateName, int layer, float normalizedTime)
        {
            playedState = stateName;
        }
    }

    public class Camera : Behaviour
    {
        public int cullingMask = -1;
        public bool orthographic;
        public float orthographicSize = 5;
        public float fieldOfView = 60;

        /// <summary>The enabled cameras of active objects.</summary>
        public static Camera[] allCameras
        {
            get { return Engine.components.OfType<Camera>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToArray(); }
        }

        public static Camera main { get { return allCameras.FirstOrDefault(); } }

        /// <summary>The ray from the camera through a point in screen pixels.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float aspect = Screen.width / (float)Screen.height;
            float across = position.x / Screen.width * 2 - 1;
            float up = position.y / Screen.height * 2 - 1;
            Vector3 right = transform.right, upward = transform.TransformDirection(Vector3.up), ahead = transform.forward;
            if (orthographic)
                return new Ray(transform.position + right * (across * orthographicSize * aspect) + upward * (up * orthographicSize), ahead);
            float half = (float)Math.Tan(fieldOfView * Math.PI / 360);
            return new Ray(transform.position, ahead + right * (across * half * aspect) + upward * (up * half));
        }
    }
}
