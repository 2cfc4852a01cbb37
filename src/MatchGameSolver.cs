using UnityEngine;
using System.Collections;

/// <summary>
/// The rules of one game mode, run on a grid; the score delegate hears of every clear.
/// </summary>
public abstract class MatchGameSolver
{
    protected MatchGameGrid grid;
    protected IMatchScoreDelegate scoreDelegate;

    public void setup(MatchGameGrid grid, IMatchScoreDelegate scoreDelegate)
    {
        this.grid = grid;
        this.scoreDelegate = scoreDelegate;
    }

    public abstract void getHintCells(out Vector2Int tileA, out Vector2Int tileB);
    public abstract bool checkBoardLocked();
    public abstract int markClearsFromTile(Vector2Int fromGridPos);
    public abstract int markClearsAuto();
    public abstract int getClearCount();
    public abstract IEnumerator triggerMarkedClears();
}
