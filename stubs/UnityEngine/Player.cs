// Stand-in for the Unity engine, not the engine: its player loop, coroutines and scene, written
// from what the scripts in src/ call. Player is the host side: a start or a test builds a scene in
// code, then runs it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class Player {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Starts an empty scene: no objects, coroutines, assets or input, time at zero.</summary>
        public static void NewScene() {
            roots.Clear();
            coroutines.Clear();
            Resources.assets.Clear();
            Input.Reset();
            Time.time = 0;
            Time.frameCount = 0;
        }

        /// <summary>
        /// One frame: the host's UI events (a click, a toggle's or slider's change), as the event
        /// system sends them before the scripts update; then Awake for each new component on an
        /// active object, then Start for each enabled, active behaviour not yet started, then
        /// Update, then the coroutines.
        /// </summary>
        public static void Frame(Action events = null) {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            Input.NextFrame();
            events?.Invoke();
            var behaviours = SceneObjects().Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Behaviour>().ToList();
            foreach (var behaviour in behaviours.Where(b => !b.awoken)) {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            foreach (var behaviour in behaviours.Where(b => !b.started && Running(b))) {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (var behaviour in behaviours.Where(Running)) Send(behaviour, "Update");
            foreach (var coroutine in coroutines.ToList()) {
                if (!coroutine.stopped && coroutine.frame < Time.frameCount && coroutine.wait.ready()) coroutine.Step();
            }
            coroutines.RemoveAll(c => c.stopped);
        }

        public static void Frames(int count) {
            for (var i = 0; i < count; i++) Frame();
        }

        /// <summary>Runs frames until that much game time has passed.</summary>
        public static void Seconds(float seconds) => Frames((int)Math.Ceiling(seconds / Time.deltaTime));

        static bool Running(Behaviour behaviour) => behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        /// <summary>Messages are found by name, public or private. An exception is logged and the frame goes on.</summary>
        static void Send(Behaviour behaviour, string message) {
            var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try {
                method?.Invoke(behaviour, null);
            } catch (TargetInvocationException e) {
                Debug.Log($"{e.InnerException.GetType().Name}: {e.InnerException.Message}");
            }
        }

        internal static IEnumerable<GameObject> SceneObjects() {
            var all = new List<GameObject>();
            void Add(GameObject o) {
                all.Add(o);
                o.children.ForEach(Add);
            }
            roots.ForEach(Add);
            return all;
        }

        internal static void Reparent(GameObject child, GameObject parent) {
            if (child.parent is null) roots.Remove(child);
            else child.parent.children.Remove(child);
            child.parent = parent;
            if (parent is null) roots.Add(child);
            else parent.children.Add(child);
        }

        internal static GameObject Clone(GameObject original) {
            var map = new Dictionary<Object, Object>();
            var clone = Copy(original, map);
            clone.name = original.name + "(Clone)";
            // References inside the copied hierarchy point at the copies, as in the engine.
            foreach (var component in map.Values.OfType<Component>()) {
                foreach (var field in Fields(component.GetType())) {
                    if (field.GetValue(component) is Object value && map.TryGetValue(value, out var copy)) field.SetValue(component, copy);
                }
            }
            return clone;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map) {
            var copy = new GameObject(original.name, original.transform.GetType());
            copy.SetActive(original.activeSelf);
            map[original] = copy;
            foreach (var component in original.components) {
                var twin = component is Transform ? copy.transform : copy.AddComponent(component.GetType());
                foreach (var field in Fields(component.GetType())) field.SetValue(twin, field.GetValue(component));
                map[component] = twin;
            }
            foreach (var child in original.children) Reparent(Copy(child, map), copy);
            return copy;
        }

        static IEnumerable<FieldInfo> Fields(Type type) {
            for (; type != typeof(Component); type = type.BaseType) {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) yield return field;
            }
        }

        internal static void Destroy(GameObject gameObject) {
            if (gameObject.parent is null) roots.Remove(gameObject);
            else gameObject.parent.children.Remove(gameObject);
            void Mark(GameObject o) {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
                o.children.ForEach(Mark);
            }
            Mark(gameObject);
            StopInactiveCoroutines();
        }

        /// <summary>A coroutine runs at once up to its first yield.</summary>
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            coroutine.Step();
        }

        /// <summary>A coroutine ends when its object is deactivated or destroyed.</summary>
        internal static void StopInactiveCoroutines() {
            foreach (var coroutine in coroutines.Where(c => !c.owner.gameObject.activeInHierarchy)) coroutine.stopped = true;
        }

        class Coroutine {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public YieldInstruction wait;
            public bool stopped;
            public int frame;

            public void Step() {
                frame = Time.frameCount;
                try {
                    stopped = !routine.MoveNext();
                } catch (Exception e) {
                    Debug.Log($"{e.GetType().Name}: {e.Message}");
                    stopped = true;
                }
                wait = routine.Current as YieldInstruction ?? new YieldInstruction();
            }
        }
    }

    /// <summary>null, WaitForEndOfFrame and WaitForFixedUpdate resume the coroutine in the next frame.</summary>
    public class YieldInstruction {
        internal Func<bool> ready = () => true;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>Counts game time.</summary>
    public sealed class WaitForSeconds : YieldInstruction {
        public WaitForSeconds(float seconds) {
            var until = Time.time + seconds;
            ready = () => Time.time >= until;
        }
    }

    public sealed class WaitUntil : YieldInstruction {
        public WaitUntil(Func<bool> predicate) => ready = predicate;
    }

    public sealed class WaitWhile : YieldInstruction {
        public WaitWhile(Func<bool> predicate) => ready = () => !predicate();
    }

    /// <summary>A fixed frame time; time is the game time that the frames have run.</summary>
    public static class Time {
        public static float deltaTime => 1f / 60f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }
}
