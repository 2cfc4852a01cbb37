// Stand-in for Unity's UnityEngine.MonoBehaviour: the engine does not run here; EngineLoop steps the coroutines.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Runs the routine at once up to its first yield; EngineLoop.frame goes on with it.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            EngineLoop.start(routine);
        }
    }
}
