/// <summary>
/// Holds the game's one shared random source.
/// </summary>
public class MultiplayerModel
{
    public static class Random
    {
        static System.Random source = new System.Random();

        public static bool Bool()
        {
            return source.Next(2) == 0;
        }

        public static int ValueInt()
        {
            return source.Next();
        }
    }
}
