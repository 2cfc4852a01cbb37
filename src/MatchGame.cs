using UnityEngine;
using System.Collections;

/// <summary>
/// Starts a level of the tap game and plays each tap as a move: the solver clears, the grid refills,
/// the timer view counts the move and the score.
/// </summary>
public class MatchGame : MonoBehaviour, IMatchScoreDelegate
{
    public MatchGameGrid grid;
    public MatchTimerView timerView;
    public int moveLimit = 20;
    public int pointsPerTile = 10;

    MatchGameFillSolver solver;
    GameObject tileHint;
    int moves;
    int score;

    /// <summary>
    /// True while a move plays; taps are ignored until it has.
    /// </summary>
    public bool moving { get; private set; }

    void Start()
    {
        MatchTileSpawner.instance.setShapeCount(false);
        MatchTileSpawner.instance.resetRandomSeeds();
        grid.fill();
        timerView.warmup();
        timerView.setMoves(0, moveLimit);
        solver = new MatchGameFillSolver();
        solver.setup(grid, this);
        settle();
    }

    public void tap(Vector2Int cell)
    {
        if (moving || solver.markClearsFromTile(cell) == 0)
        {
            return;
        }
        StartCoroutine(playMove());
    }

    IEnumerator playMove()
    {
        moving = true;
        yield return solver.triggerMarkedClears();
        yield return grid.refill();
        timerView.setMoves(++moves, moveLimit);
        settle();
        moving = false;
    }

    /// <summary>
    /// Marks the decals, then shows the board-locked banner or moves the hint to the hinted cell.
    /// </summary>
    void settle()
    {
        solver.markTilePowerupFills();
        if (solver.checkBoardLocked())
        {
            timerView.spawnBoardLocked();
            return;
        }
        Vector2Int hint;
        Vector2Int unused;
        solver.getHintCells(out hint, out unused);
        if (tileHint == null)
        {
            tileHint = MatchTileSpawner.instance.spawnTileHint();
        }
        tileHint.transform.position = grid.worldPosition(hint.x, hint.y);
    }

    public void scoreFill(int fills, MatchShapeModel.Type type, Vector3 atPos)
    {
        score += fills * pointsPerTile;
        timerView.setMatchScore(score, atPos, fills >= MatchGameFillSolver.fillsToPowerupRocket);
    }
}
