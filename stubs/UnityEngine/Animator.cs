// Stand-in for Unity's UnityEngine.Animator: no animation plays here, so the trigger's name is printed instead.
namespace UnityEngine
{
    public class Animator : Component
    {
        public void SetTrigger(string name)
        {
            System.Console.WriteLine("[trigger " + name + "]");
        }
    }
}
