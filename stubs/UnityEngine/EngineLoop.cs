// Stand-in for Unity's player loop: the engine does not run here, so the host calls frame() for each frame.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static List<Stack<IEnumerator>> routines = new List<Stack<IEnumerator>>();

        /// <summary>
        /// A new level loads: the objects and coroutines of the last one are dropped and its clock starts at 0.
        /// </summary>
        public static void clear()
        {
            objects.Clear();
            routines.Clear();
            Time.timeSinceLevelLoad = 0f;
        }

        /// <summary>
        /// Advances time by one frame, steps the coroutines, then calls Update on the active objects.
        /// </summary>
        public static void frame()
        {
            Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
            Time.timeSinceLevelLoad += Time.deltaTime;
            foreach (Stack<IEnumerator> routine in routines.ToArray())
            {
                if (!step(routine))
                {
                    routines.Remove(routine);
                }
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    go.SendMessage("Update");
                }
            }
        }

        internal static void start(IEnumerator routine)
        {
            Stack<IEnumerator> stack = new Stack<IEnumerator>();
            stack.Push(routine);
            if (step(stack))
            {
                routines.Add(stack);
            }
        }

        /// <summary>
        /// A yielded IEnumerator runs to its end before the one that yielded it goes on. False once all is done.
        /// </summary>
        static bool step(Stack<IEnumerator> stack)
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                }
                else if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                }
                else
                {
                    return true;
                }
            }
            return false;
        }
    }
}
