// Stand-in for Unity's UnityEngine.Application: the engine does not run here; EngineLoop's frame length follows targetFrameRate.
namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate = -1;
    }
}
