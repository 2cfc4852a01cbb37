using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Shows the score, the moves left and the time left; the derived view animates the pop-up of each
/// score change.
/// </summary>
public abstract class GameTimerView : MonoBehaviour
{
    public Text scoreText;
    public Text movesText;
    public Text timeText;
    /// <summary>
    /// Seconds that the level lasts; 0 for no time limit.
    /// </summary>
    public float timeLimit;

    public GameObject scoreAddPrefab;
    public Transform fxParent;
    public Color colorScoreAdd = new Color(0.3f, 1f, 0.3f);
    public Color colorScoreRemove = new Color(1f, 0.3f, 0.3f);
    public float minEffectTime = 0.1f;
    public float scoreScaleMin = 1f;
    public float scoreScaleMax = 1.5f;
    public float scoreScaleTime = 0.5f;
    public Anims.Modes scoreScaleMode = Anims.Modes.Spring;
    public float scoreAnimTime = 1f;
    public float scoreFadeTime = 0.2f;
    public float scoreCountTime = 0.25f;

    protected float lastEffectTime;
    protected float currentScore;
    protected PrefabPool prefabPool;
    ITimerViewDelegate timerDelegate;
    int shownSecs = -1;

    public virtual void warmup()
    {
        prefabPool = new PrefabPool(transform);
        prefabPool.warmup(scoreAddPrefab, 4);
    }

    public void setDelegate(ITimerViewDelegate newDelegate)
    {
        timerDelegate = newDelegate;
    }

    /// <summary>
    /// Sets the Text under go and hands it back.
    /// </summary>
    public Text setText(GameObject go, string text)
    {
        Text label = go.GetComponentInChildren<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The score Text counts from currentScore to currentScore + delta over scoreCountTime.
    /// </summary>
    public void startCollecting(float delta)
    {
        StartCoroutine(countScore(currentScore, currentScore + delta));
    }

    IEnumerator countScore(float from, float to)
    {
        for (float t = 0f; t < scoreCountTime; t += Time.deltaTime)
        {
            scoreText.text = Formatter.commaSep(Mathf.RoundToInt(Mathf.Lerp(from, to, t / scoreCountTime)));
            yield return null;
        }
        scoreText.text = Formatter.commaSep(Mathf.RoundToInt(to));
    }

    public void setMoves(int moves, int moveLimit)
    {
        movesText.text = (moveLimit - moves).ToString();
        timerDelegate.warnMoves(moves, moveLimit, movesText.transform.position);
    }

    /// <summary>
    /// Counts the time limit down and tells the delegate each time the shown second changes.
    /// </summary>
    void Update()
    {
        if (timeLimit <= 0f)
        {
            return;
        }
        int secs = Mathf.CeilToInt(Mathf.Max(0f, timeLimit - Time.timeSinceLevelLoad));
        if (secs != shownSecs)
        {
            shownSecs = secs;
            timeText.text = secs / 60 + ":" + (secs % 60).ToString("00");
            timerDelegate.warnTime(secs / 60, secs % 60);
        }
    }

    protected abstract void animateDeltaEffectStaticSpring(GameObject go, Graphic graphic, float delay, Vector3 fromPos);
}
