// Stand-in for Unity's UnityEngine.Vector2Int: the engine does not run here.
namespace UnityEngine
{
    public record struct Vector2Int(int x, int y)
    {
        public static Vector2Int up => new Vector2Int(0, 1);
        public static Vector2Int down => new Vector2Int(0, -1);
        public static Vector2Int left => new Vector2Int(-1, 0);
        public static Vector2Int right => new Vector2Int(1, 0);

        public static Vector2Int operator +(Vector2Int a, Vector2Int b) => new Vector2Int(a.x + b.x, a.y + b.y);
    }
}
