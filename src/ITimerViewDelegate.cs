using UnityEngine;

/// <summary>
/// Told by GameTimerView when the moves left or the seconds left change, so that it can warn the player.
/// </summary>
public interface ITimerViewDelegate
{
    void warnMoves(int moves, int moveLimit, Vector3 startPos);
    void warnTime(int mins, int secs);
}
