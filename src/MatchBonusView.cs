using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bonus score that flies out along a direction while it fades, then goes back to its pool.
/// </summary>
public class MatchBonusView : MonoBehaviour
{
    public float moveDist = 150f;
    public float animTime = 1f;

    public void show(float delta)
    {
        GetComponentInChildren<Text>().text = "+" + Formatter.commaSep(Mathf.RoundToInt(delta));
    }

    public void animate(Vector3 atPos, Vector3 moveDir, float delay)
    {
        transform.position = atPos;
        Tools.setAlpha(gameObject, 1f);
        StartCoroutine(Anims.move(transform, atPos, atPos + moveDir * moveDist, animTime, delay, Anims.Modes.EaseOut, null));
        StartCoroutine(Anims.fadeOut(gameObject, animTime, delay, Anims.Modes.EaseIn, () => gameObject.SetActive(false)));
    }
}
