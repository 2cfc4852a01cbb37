using UnityEngine;
using System.Collections;

/// <summary>
/// The board: a tile for each Open cell, kept at its gridPos. Every method that takes a cell takes
/// an empty one calmly; those that take a RefillLength record the longest asked for, and refill
/// waits that long.
/// </summary>
public class MatchGameGrid : MonoBehaviour
{
    public enum GridState
    {
        Open,
        Solid,
        OpenPassthru
    }

    public enum RefillLength
    {
        Short,
        Medium,
        Long
    }

    public int cols = 8;
    public int rows = 8;
    public float cellSize = 1f;
    /// <summary>
    /// The state of cell (x, y) at x + y * cols; none given leaves every cell Open. A cell that is
    /// not Open holds no tile.
    /// </summary>
    public GridState[] states;
    /// <summary>
    /// Seconds that refill waits for each RefillLength.
    /// </summary>
    public float[] refillDelays = { 0.3f, 0.45f, 0.6f };
    public float collapseTime = 0.2f;
    public float clearTime = 0.2f;
    public float effectTime = 0.3f;

    public MatchTile[,] tiles;
    RefillLength refillLength;

    void Awake()
    {
        tiles = new MatchTile[cols, rows];
    }

    public MatchTile getTile(Vector2Int cell)
    {
        if (cell.x < 0 || cell.y < 0 || cell.x >= cols || cell.y >= rows)
        {
            return null;
        }
        return tiles[cell.x, cell.y];
    }

    public GridState getState(Vector2Int cell)
    {
        int index = cell.x + cell.y * cols;
        return states.isValidIndex(index) ? states[index] : GridState.Open;
    }

    public Vector3 worldPosition(int x, int y)
    {
        return transform.position + new Vector3(x * cellSize, y * cellSize);
    }

    void put(MatchTile tile, int x, int y)
    {
        tiles[x, y] = tile;
        tile.gridPos = new Vector2Int(x, y);
        Transform tf = tile.transform;
        tf.SetParent(transform, false);
        tf.localScale = Vector3.one;
        tf.position = worldPosition(x, y);
    }

    MatchTile take(Vector2Int cell)
    {
        MatchTile tile = getTile(cell);
        if (tile != null)
        {
            tiles[cell.x, cell.y] = null;
        }
        return tile;
    }

    void noteRefill(RefillLength refill)
    {
        if (refill > refillLength)
        {
            refillLength = refill;
        }
    }

    public void markCellForPowerup(MatchTile tile, MatchShapeModel.PowerupType pup)
    {
        tile.setDecal(pup);
    }

    public void clearCellForPowerup(Vector2Int cell)
    {
        getTile(cell)?.setDecal(MatchShapeModel.PowerupType.None);
    }

    public RefillLength getRefillForPowerup(MatchShapeModel.PowerupType pup)
    {
        int rank = MatchShapeModel.PowerupClass(pup);
        return rank >= 3 ? RefillLength.Long : rank == 2 ? RefillLength.Medium : RefillLength.Short;
    }

    /// <summary>
    /// The tile at from leaves the grid and moves to to's position, then goes back to its pool.
    /// </summary>
    public void collapseCells(Vector2Int from, Vector2Int to, RefillLength refill, bool animate)
    {
        noteRefill(refill);
        MatchTile tile = take(from);
        if (tile == null)
        {
            return;
        }
        GameObject go = tile.gameObject;
        if (animate)
        {
            StartCoroutine(Anims.move(tile.transform, tile.getPosition(), worldPosition(to.x, to.y), collapseTime, 0f, Anims.Modes.EaseIn, () => go.SetActive(false)));
        }
        else
        {
            go.SetActive(false);
        }
    }

    /// <summary>
    /// A power-up tile leaves without firing.
    /// </summary>
    public void defuseCell(Vector2Int cell)
    {
        take(cell)?.gameObject.SetActive(false);
    }

    /// <summary>
    /// The tile leaves; when collected it shows its model's collect effect, the spinner's one when
    /// a spinner took it.
    /// </summary>
    public void clearCell(Vector2Int cell, RefillLength refill, bool animate, bool collect, bool bySpinner)
    {
        noteRefill(refill);
        MatchTile tile = take(cell);
        if (tile == null)
        {
            return;
        }
        if (collect)
        {
            GameObject fx = MatchTileSpawner.instance.spawnEffect(bySpinner ? tile.model.fxCollectSpinner : tile.model.fxCollect);
            fx.transform.position = tile.getPosition();
            StartCoroutine(Anims.fadeOut(fx, effectTime, 0f, Anims.Modes.EaseIn, () => fx.SetActive(false)));
        }
        GameObject go = tile.gameObject;
        if (animate)
        {
            StartCoroutine(Anims.scale(tile.transform, 1f, 0f, clearTime, 0f, Anims.Modes.EaseIn, () => go.SetActive(false)));
        }
        else
        {
            go.SetActive(false);
        }
    }

    /// <summary>
    /// The tile is collected and, when it is a power-up, fires; firedBy is the power-up whose blast
    /// reached it, and its score delegate scores the new blast.
    /// </summary>
    public void triggerCell(Vector2Int cell, RefillLength refill, bool animate, bool bySpinner, MatchPowerup firedBy = null)
    {
        MatchTile tile = getTile(cell);
        clearCell(cell, refill, animate, true, bySpinner);
        if (tile != null && tile.model.powerup != MatchShapeModel.PowerupType.None)
        {
            MatchShapeModel.PowerupType pup = tile.model.powerup;
            MatchPowerup powerup = MatchTileSpawner.instance.spawnPowerup(pup).GetComponentInChildren<MatchPowerup>();
            powerup.spawn(this, firedBy.scoreDelegate, worldPosition(cell.x, cell.y), cell, tile.model.type, pup, tile, firedBy);
        }
    }

    /// <summary>
    /// Waits for the collapse into cell, then puts the new power-up tile there.
    /// </summary>
    public IEnumerator spawnPowerupTile(Vector2Int cell, MatchShapeModel.Type type, MatchShapeModel.PowerupType pup)
    {
        yield return new WaitForSeconds(collapseTime);
        put(MatchTileSpawner.instance.spawnShape((int)type, pup), cell.x, cell.y);
    }

    /// <summary>
    /// Every empty Open cell gets a new tile of its column's random channel.
    /// </summary>
    public void fill()
    {
        for (int y = 0; y < rows; ++y)
        {
            for (int x = 0; x < cols; ++x)
            {
                if (tiles[x, y] == null && getState(new Vector2Int(x, y)) == GridState.Open)
                {
                    put(MatchTileSpawner.spawnRandom(x), x, y);
                }
            }
        }
    }

    /// <summary>
    /// Waits the delay of the longest RefillLength recorded, lets the tiles fall into the empty Open
    /// cells below them, then fills the empty cells left at the top.
    /// </summary>
    public IEnumerator refill()
    {
        yield return new WaitForSeconds(refillDelays[(int)refillLength]);
        refillLength = RefillLength.Short;

        for (int x = 0; x < cols; ++x)
        {
            int next = 0;
            for (int y = 0; y < rows; ++y)
            {
                MatchTile tile = tiles[x, y];
                if (tile == null)
                {
                    continue;
                }
                while (getState(new Vector2Int(x, next)) != GridState.Open)
                {
                    next++;
                }
                tiles[x, y] = null;
                put(tile, x, next++);
            }
        }
        fill();
    }
}
