// Stand-in for the engine's colliders, camera and inspector attributes.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    // The UI camera: one world unit is half the screen height, the origin at the screen centre.
    public class Camera : Behaviour
    {
        /// <summary>
        /// This stub maps a point from the screen size alone and ignores the camera's position,
        /// rotation and size. Unity's ScreenToWorldPoint uses all of these.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            new Vector3((p.x - Screen.width / 2f) / (Screen.height / 2f), (p.y - Screen.height / 2f) / (Screen.height / 2f), p.z);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type m_Type0;

        public RequireComponent(Type type) { m_Type0 = type; }
    }
}
