// Stand-in for the one Prime31 extension that MatchTimerView calls; that library is not served here.
using UnityEngine;

namespace Prime31
{
    public static class GameObjectExtensions
    {
        public static void Deactivate(this GameObject go)
        {
            go.SetActive(false);
        }
    }
}
