using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The moves-left warning that flies out of the moves counter.
/// </summary>
public class MatchMoveWarningView : MonoBehaviour
{
    public void show(int movesLeft)
    {
        GetComponentInChildren<Text>().text = movesLeft.ToString();
    }
}
