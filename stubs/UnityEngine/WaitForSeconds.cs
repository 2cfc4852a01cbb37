// Stand-in for Unity's UnityEngine.WaitForSeconds: the engine does not run here.
using System.Collections;

namespace UnityEngine
{
    public class WaitForSeconds : IEnumerator
    {
        float until;

        public WaitForSeconds(float seconds)
        {
            until = Time.timeSinceLevelLoad + seconds;
        }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return Time.timeSinceLevelLoad < until;
        }

        public void Reset()
        {
        }
    }
}
