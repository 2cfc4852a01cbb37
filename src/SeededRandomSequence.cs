/// <summary>
/// A fixed pool of random values in [0, 1) made from a seed and handed out round and round, so the
/// same seed gives the same sequence. It starts with seed 0.
/// </summary>
public class SeededRandomSequence
{
    float[] pool;
    int index;

    public SeededRandomSequence(int poolSize)
    {
        pool = new float[poolSize];
        setSeed(0);
    }

    public void setSeed(int seed)
    {
        System.Random random = new System.Random(seed);
        for (int i = 0; i < pool.Length; i++)
        {
            pool[i] = random.NextSingle();
        }
        index = 0;
    }

    public float next()
    {
        float value = pool[index];
        index = (index + 1) % pool.Length;
        return value;
    }
}
