using UnityEngine;
using UnityEngine.UI;

public static class Tools
{
    /// <summary>
    /// Sets the alpha of every Graphic under go, go's own included.
    /// </summary>
    public static void setAlpha(GameObject go, float alpha)
    {
        foreach (Graphic graphic in go.GetComponentsInChildren<Graphic>())
        {
            graphic.color = graphic.color with { a = alpha };
        }
    }

    public static bool isValidIndex<T>(this T[] array, int index)
    {
        return array != null && index >= 0 && index < array.Length;
    }
}
