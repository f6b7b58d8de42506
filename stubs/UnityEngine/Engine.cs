// Stand-in for the Unity engine's components, clock, input, log and attributes, not the engine.
// The engine's own callers set Time.deltaTime, the axes and the keys pressed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Overlaps another collider when their centres are closer than the sum of their radii.
    /// </summary>
    public class Collider : Component
    {
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public class SphereCollider : Collider
    {
    }

    public class CapsuleCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    /// <summary>
    /// Keeps its bools and the triggers set, so they can be read back.
    /// </summary>
    public class Animator : Component
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly HashSet<string> triggers = new HashSet<string>();

        /// <summary>
        /// A null name is ignored, as the engine only warns of it.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            if (name != null)
            {
                bools[name] = value;
            }
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }
    }

    public class Collision
    {
    }

    public struct LayerMask
    {
    }

    public enum KeyCode
    {
        E,
        I
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime = 0.02f;
    }

    /// <summary>
    /// Answers what the caller set: an axis keeps its value, a pressed key is down for the next
    /// frame only.
    /// </summary>
    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static void Press(KeyCode key)
        {
            keysDown.Add(key);
        }

        public static float GetAxis(string axisName)
        {
            axes.TryGetValue(axisName, out float value);
            return value;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type m_Type;

        public RequireComponent(Type requiredComponent)
        {
            m_Type = requiredComponent;
        }
    }
}
