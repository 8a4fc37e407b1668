// A plain stand-in for the Unity engine's own part, not Unity: the scenes in build order, as the
// host registers them, one frame of the player loop, the editor's gizmo pass and a pointer's events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int activeScene = -1;
        internal static int? pendingScene;
        internal static KeyCode keyDown;
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object target, float time)> destroys = new List<(Object, float)>();
        static float clock; // scaled seconds since the start

        // Scene 0 is the main menu, 1 the game
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        // An object that is no part of the running scene, for Instantiate to copy
        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        public static void Reset()
        {
            Unload();
            scenes.Clear();
            activeScene = -1;
            pendingScene = null;
            PlayerPrefs.DeleteAll();
            Time.timeScale = 1f;
        }

        public static void Frame(float seconds, KeyCode key = KeyCode.None)
        {
            Time.deltaTime = seconds * Time.timeScale;
            clock += Time.deltaTime;
            keyDown = key;
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (!behaviour.started && behaviour.gameObject.Live(false))
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            foreach (string message in new[] { "Update", "LateUpdate" })
            {
                foreach (MonoBehaviour behaviour in Behaviours())
                {
                    if (behaviour.started && behaviour.gameObject.Live(false))
                    {
                        behaviour.Send(message);
                    }
                }
            }
            // Coroutines resume here, after LateUpdate; Unity resumes yield null and
            // WaitForSeconds after Update, before LateUpdate.
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutine.owner.Gone)
                {
                    coroutines.Remove(coroutine);
                }
                else if (clock >= coroutine.resumeAt)
                {
                    Step(coroutine);
                }
            }
            foreach (var destroy in destroys.Where(d => clock >= d.time).ToList())
            {
                destroys.Remove(destroy);
                Remove(destroy.target);
            }
            keyDown = KeyCode.None;
            if (pendingScene is int index)
            {
                pendingScene = null;
                Unload();
                activeScene = index;
                scenes[index].build();
            }
        }

        // The editor's pass over OnDrawGizmos
        public static void DrawGizmos()
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                behaviour.Send("OnDrawGizmos");
            }
        }

        // The object that a pointer or the physics names: an active one first, else a hidden one
        public static GameObject Find(string name) => Live(true).OrderBy(go => !go.Live(false)).FirstOrDefault(go => go.name == name);

        public static void Click(GameObject target)
        {
            foreach (IPointerClickHandler handler in target.components.OfType<IPointerClickHandler>().ToList())
            {
                handler.OnPointerClick(new PointerEventData());
            }
        }

        public static void Hover(GameObject target)
        {
            foreach (IPointerEnterHandler handler in target.components.OfType<IPointerEnterHandler>().ToList())
            {
                handler.OnPointerEnter(new PointerEventData());
            }
        }

        internal static IEnumerable<GameObject> Live(bool includeInactive) => objects.Where(go => go.Live(includeInactive)).ToList();

        static List<MonoBehaviour> Behaviours() => Live(false).SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();

        // Awake for each behaviour of an active object in the scene that has not had it
        internal static void Wake(GameObject go)
        {
            if (!go.Live(false))
            {
                return;
            }
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                behaviour.awoken = true;
                // Only Awake is sent; Unity also sends OnEnable to an enabled behaviour when its
                // object becomes active.
                behaviour.Send("Awake");
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                Wake(child.gameObject);
            }
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        static void Step(Coroutine coroutine)
        {
            if (coroutine.routine.MoveNext())
            {
                // Any yielded value other than WaitForSeconds, including another Coroutine,
                // resumes on the next frame here; Unity waits for a yielded coroutine to finish.
                coroutine.resumeAt = clock + (coroutine.routine.Current is WaitForSeconds wait ? wait.seconds : 0f);
            }
            else
            {
                coroutines.Remove(coroutine);
            }
        }

        // Done at the end of the frame, or once the scaled seconds have passed
        internal static void Destroy(Object target, float seconds) => destroys.Add((target, clock + seconds));

        static void Remove(Object target)
        {
            // Destroying here only marks and detaches the object. No OnDestroy or OnDisable
            // message is sent, though Unity sends both to the object's behaviours.
            target.destroyed = true;
            if (target is GameObject go)
            {
                objects.Remove(go);
                go.transform.parent?.children.Remove(go.transform);
                foreach (Transform child in go.transform.children.ToList())
                {
                    Remove(child.gameObject);
                }
            }
        }

        static void Unload()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            destroys.Clear();
        }
    }
}
