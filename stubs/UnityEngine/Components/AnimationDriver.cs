// Part of the stand-in for Unity's animation system: advances every Animator and Animation once a frame by simulated time and delivers clip events.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class AnimationDriver
    {
        private static readonly List<Behaviour> _items = new List<Behaviour>();
        private static readonly HashSet<Behaviour> _known = new HashSet<Behaviour>();

        internal static void Register(Behaviour item)
        {
            if (_known.Add(item))
            {
                _items.Add(item);
            }
        }

        internal static bool IsLive(Behaviour item)
        {
            return item.enabled && item.gameObject != null && item.gameObject.activeInHierarchy;
        }

        internal static void Tick()
        {
            // Every Animator and Animation advances by the same scaled Time.deltaTime. Unity's
            // update modes, such as unscaled time, and its culling options are not followed here.
            float dt = Time.deltaTime;
            foreach (Behaviour item in _items.ToArray())
            {
                if (!item)
                {
                    _items.Remove(item);
                    _known.Remove(item);
                }
                else if (item is Animator animator)
                {
                    animator.Tick(dt);
                }
                else
                {
                    ((Animation)item).Tick(dt);
                }
            }
        }

        // Calls the event's function on every MonoBehaviour of the object, passing the parameter its signature asks for.
        internal static void Fire(GameObject target, AnimationEvent evt)
        {
            bool received = false;
            foreach (MonoBehaviour receiver in target.GetComponents<MonoBehaviour>())
            {
                for (Type type = receiver.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    MethodInfo method = FindMethod(type, evt.functionName);
                    if (method == null)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = method.GetParameters();
                    object[] args = ps.Length == 0 ? new object[0] : new[] { Argument(ps[0].ParameterType, evt) };
                    try
                    {
                        method.Invoke(receiver, args);
                    }
                    catch (TargetInvocationException e)
                    {
                        Engine.LogException(e.InnerException, "animation event " + evt.functionName);
                    }
                    received = true;
                    break;
                }
            }
            if (!received)
            {
                Debug.LogError("AnimationEvent '" + evt.functionName + "' on '" + target.name + "' has no receiver!");
            }
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (m.Name == name && m.GetParameters().Length <= 1)
                {
                    return m;
                }
            }
            return null;
        }

        private static object Argument(Type type, AnimationEvent evt)
        {
            if (type == typeof(float)) return evt.floatParameter;
            if (type == typeof(int)) return evt.intParameter;
            if (type == typeof(string)) return evt.stringParameter;
            if (type == typeof(AnimationEvent)) return evt;
            if (type.IsEnum) return Enum.ToObject(type, evt.intParameter);
            return evt.objectReferenceParameter;
        }
    }
}
