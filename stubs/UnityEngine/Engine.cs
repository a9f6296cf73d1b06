// Stand-in for Unity's player loop and scene loading: what the game's start and its tests drive.
// Step advances game time by one frame; Clear removes every object, as loading a new scene does.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Coroutine
        {
            public IEnumerator routine;
            public float resumeAt;
            public MonoBehaviour owner;
            public string methodName;
        }

        private static readonly List<Coroutine> coroutines = new List<Coroutine>();

        //One frame: new components start, then FixedUpdate, Update and the coroutines that are due
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<MonoBehaviour> running = new List<MonoBehaviour>();
            foreach (GameObject gameObject in GameObject.all.ToArray())
            {
                foreach (Component component in gameObject.components)
                {
                    if (component is MonoBehaviour behaviour && behaviour.enabled && gameObject.activeInHierarchy)
                    {
                        running.Add(behaviour);
                    }
                }
            }
            foreach (MonoBehaviour behaviour in running)
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            // FixedUpdate runs exactly once per Step whatever deltaTime is. Unity runs it at its
            // own fixed timestep, zero or more times a frame.
            running.ForEach(behaviour => behaviour.Send("FixedUpdate"));
            running.ForEach(behaviour => behaviour.Send("Update"));
            // Routines resume even when their owner's object is inactive, unlike Unity, which
            // stops them on deactivation.
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.resumeAt <= Time.time && coroutines.Remove(coroutine))
                {
                    Resume(coroutine);
                }
            }
        }

        public static void Clear()
        {
            foreach (GameObject gameObject in GameObject.all)
            {
                if (gameObject.activeInHierarchy)
                {
                    gameObject.components.ForEach(component => component.Send("OnDisable"));
                }
            }
            GameObject.all.Clear();
            coroutines.Clear();
        }

        public static void Stop(MonoBehaviour owner, string methodName)
        {
            coroutines.RemoveAll(coroutine => coroutine.owner == owner && coroutine.methodName == methodName);
        }

        //How many of the behaviour's routines of that name wait to go on
        public static int Waiting(MonoBehaviour owner, string methodName)
        {
            return coroutines.FindAll(coroutine => coroutine.owner == owner && coroutine.methodName == methodName).Count;
        }

        //Runs the routine to its next yield and keeps it until then: WaitForSeconds waits game time, anything else a frame
        internal static void Resume(Coroutine coroutine)
        {
            if (coroutine.routine.MoveNext())
            {
                WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
                coroutine.resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
                coroutines.Add(coroutine);
            }
        }
    }
}
