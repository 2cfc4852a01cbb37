using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A fired power-up: it triggers the cells its type hits, so that the power-ups among them fire in
/// turn, scores the tiles it took, then goes back to its pool.
/// </summary>
public class MatchPowerup : MonoBehaviour
{
    public IMatchScoreDelegate scoreDelegate { get; private set; }

    /// <summary>
    /// Spinners take every tile of tileType. last is the power-up whose blast set this one off, null
    /// for a tapped one.
    /// </summary>
    public void spawn(MatchGameGrid grid, IMatchScoreDelegate scoreDelegate, Vector3 atPos, Vector2Int cell, MatchShapeModel.Type tileType, MatchShapeModel.PowerupType pupType, MatchTile hitTile, MatchPowerup last)
    {
        this.scoreDelegate = scoreDelegate;
        transform.position = atPos;

        // The cells are chosen before any fires, since each blast changes the board.
        bool spins = MatchShapeModel.PowerupClass(pupType) == 3;
        List<Vector2Int> spinHits = new List<Vector2Int>();
        List<Vector2Int> blastHits = new List<Vector2Int>();
        for (int y = 0; y < grid.rows; ++y)
        {
            for (int x = 0; x < grid.cols; ++x)
            {
                MatchTile tile = grid.tiles[x, y];
                if (tile != null && spins && tile.model.type == tileType)
                {
                    spinHits.Add(tile.gridPos);
                }
                else if (tile != null && hits(pupType, Math.Abs(x - cell.x), Math.Abs(y - cell.y)))
                {
                    blastHits.Add(tile.gridPos);
                }
            }
        }

        MatchGameGrid.RefillLength refill = grid.getRefillForPowerup(pupType);
        int taken = trigger(grid, spinHits, refill, true) + trigger(grid, blastHits, refill, false);
        scoreDelegate.scoreFill(taken, tileType, atPos);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Triggers the cells that still hold a tile and counts them.
    /// </summary>
    int trigger(MatchGameGrid grid, List<Vector2Int> cells, MatchGameGrid.RefillLength refill, bool bySpinner)
    {
        int taken = 0;
        foreach (Vector2Int cell in cells)
        {
            if (grid.getTile(cell) != null)
            {
                taken++;
                grid.triggerCell(cell, refill, true, bySpinner, this);
            }
        }
        return taken;
    }

    /// <summary>
    /// Whether the blast reaches a cell dx columns and dy rows away from where it fires.
    /// </summary>
    static bool hits(MatchShapeModel.PowerupType pupType, int dx, int dy)
    {
        switch (pupType)
        {
        case MatchShapeModel.PowerupType.RocketX:
            return dy == 0;
        case MatchShapeModel.PowerupType.RocketY:
            return dx == 0;
        case MatchShapeModel.PowerupType.RocketDouble:
        case MatchShapeModel.PowerupType.SpinnerRocket:
            return dx == 0 || dy == 0;
        case MatchShapeModel.PowerupType.RocketTriple:
            return dx <= 1 || dy <= 1;
        case MatchShapeModel.PowerupType.Bomb:
        case MatchShapeModel.PowerupType.SpinnerBomb:
            return dx <= 1 && dy <= 1;
        case MatchShapeModel.PowerupType.DoubleBomb:
            return dx <= 2 && dy <= 2;
        case MatchShapeModel.PowerupType.DoubleSpinner:
            return true;
        default:
            return false;
        }
    }
}
