// The stand-in's own class, no part of Unity: the host runs frames with it, and clears everything
// between tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal record Invocation(MonoBehaviour Target, string Method, float Time);
        internal record Routine(MonoBehaviour Owner, IEnumerator Body)
        {
            public int Frame;
        }

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Invocation> Invokes = new List<Invocation>();
        internal static readonly List<Routine> Routines = new List<Routine>();
        private static int frame;

        /// <summary>
        /// One frame: pending screen and scene changes, Start for new behaviours, Update, the
        /// invokes that are due, then the coroutines that waited.
        /// </summary>
        public static void Frame(float deltaTime = 0.02f)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Screen.Apply();
            SceneManager.Apply();
            foreach (MonoBehaviour behaviour in Behaviours.ToArray())
            {
                if (behaviour.live && !behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in Behaviours.ToArray())
            {
                if (behaviour.live && behaviour.started)
                {
                    Call(behaviour, "Update");
                }
            }
            for (Invocation due = Invokes.Find(call => call.Time <= Time.time); due != null; due = Invokes.Find(call => call.Time <= Time.time))
            {
                Invokes.Remove(due);
                Call(due.Target, due.Method);
            }
            foreach (Routine routine in Routines.ToArray())
            {
                if (routine.Frame < frame && Routines.Contains(routine))
                {
                    Step(routine);
                }
            }
        }

        /// <summary>Runs frames until the condition holds; false when it never did.</summary>
        public static bool RunUntil(Func<bool> condition, float deltaTime = 0.02f, int maxFrames = 100000)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
            {
                Frame(deltaTime);
            }
            return condition();
        }

        public static void Reset()
        {
            Objects.Clear();
            Behaviours.Clear();
            Invokes.Clear();
            Routines.Clear();
            Time.time = 0f;
            Screen.Reset();
            SceneManager.Reset();
            Input.mousePosition = default;
            Array.Clear(Input.mouseButtons);
            Cursor.texture = null;
        }

        internal static void Sync()
        {
            foreach (MonoBehaviour behaviour in Behaviours.ToArray())
            {
                behaviour.Sync();
            }
        }

        internal static void Step(Routine routine)
        {
            routine.Frame = frame;
            if (!routine.Body.MoveNext())
            {
                Routines.Remove(routine);
            }
        }

        internal static void Call(MonoBehaviour target, string method)
        {
            // Finds only a parameterless method and skips a missing one without a word. A Start
            // written as an IEnumerator is called, but its body never runs, whereas Unity runs it
            // as a coroutine.
            MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            info?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal static void Destroy(GameObject gameObject)
        {
            Objects.Remove(gameObject);
            foreach (Component component in gameObject.Components)
            {
                if (component is MonoBehaviour behaviour)
                {
                    behaviour.destroyed = true;
                    behaviour.live = false;
                    Behaviours.Remove(behaviour);
                    Invokes.RemoveAll(call => call.Target == behaviour);
                    behaviour.StopAllCoroutines();
                }
            }
        }
    }
}
