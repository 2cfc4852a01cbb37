// Stand-in for Unity's UnityEngine.Time: the engine does not run here; EngineLoop advances it.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
    }
}
