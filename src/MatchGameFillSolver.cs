/*
 * Implements a tap-to-clear rule for a tile grid. Tapping a plain tile flood-fills its four-way
 * connected group of the same type: small groups are triggered cell by cell, and larger ones are
 * collapsed into the tapped cell and replaced by a powerup sized by the group. Tapping a powerup
 * instead gathers every connected powerup and merges them into one combined powerup.
 * markClearsFromTile must run before triggerMarkedClears, because it records the tapped cell and
 * fills markedTiles, the shared list that both flood fills append to and the trigger reads.
 * checkBoardLocked reports whether any adjacent same-type pair remains and keeps the first one
 * found as the hint, while markTilePowerupFills labels each group on the board with the powerup it
 * would earn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MatchGameFillSolver : MatchGameSolver
{
    /// <summary>
    /// Static, so changing these affects every solver instance. The checks below test the largest
    /// threshold first, so they only work while Spinner &gt; Bomb &gt; Rocket: 5–6 tiles give a rocket,
    /// 7–8 a bomb, 9 or more a spinner.
    /// </summary>
    public static int fillsToPowerupRocket = 5;
    public static int fillsToPowerupBomb = 7;
    public static int fillsToPowerupSpinner = 9;

    /// <summary>
    /// Shared result list: markFills and markPowerupFills append to it without clearing, so every
    /// caller clears it first, and triggerMarkedClears and getClearCount read whatever the last
    /// mark left.
    /// </summary>
    List<MatchTile> markedTiles = new List<MatchTile>();
    /// <summary>
    /// Breadth-first queue reused by both flood fills and cleared at the start of each fill.
    /// </summary>
    Queue<Vector2Int> visits = new Queue<Vector2Int>(64);
    /// <summary>
    /// Positions already queued in the current fill, including out-of-bounds ones and the base, so
    /// no cell is enqueued twice and the base is never re-added as a neighbour.
    /// </summary>
    HashSet<Vector2Int> nodeSeen = new HashSet<Vector2Int>();
    /// <summary>
    /// Cells already covered by a group during markTilePowerupFills, so each group is marked once
    /// rather than once per member.
    /// </summary>
    HashSet<Vector2Int> allSeen = new HashSet<Vector2Int>();
    /// <summary>
    /// Group size from the last markClearsFromTile, or 0 after markClearsAuto.
    /// </summary>
    int clearsThisFrame;
    /// <summary>
    /// Set by markClearsFromTile; triggerMarkedClears uses it as the cell that the group collapses
    /// into.
    /// </summary>
    Vector2Int cellTapped;

    MatchTile[] nearTiles = new MatchTile[5];
    /// <summary>
    /// Cell found by the last checkBoardLocked, or (-1, -1) when none was found.
    /// </summary>
    Vector2Int hintTile;

    /// <summary>
    /// A fill match needs only one cell, so the second hint is always (-1, -1).
    /// </summary>
    public override void getHintCells(out Vector2Int tileA, out Vector2Int tileB)
    {
        tileA = hintTile;
        tileB = new Vector2Int(-1, -1);
    }

    public override bool checkBoardLocked()
    {
        // Reset first so a locked board reports no hint.
        hintTile = new Vector2Int(-1, -1);

        MatchTile prev = null;
        MatchTile cur = null;

        // Row pass: each cell is compared with its left neighbour, and prev is updated even when
        // cur is null, so an empty cell breaks the pair.
        for (int y = 0; y < grid.rows; ++y)
        {
            prev = grid.tiles[0, y];
            for (int x = 1; x < grid.cols; ++x)
            {
                cur = grid.tiles[x, y];

                // Only cur's merge and powerup flags are tested; prev just has to exist and share
                // the type. For a row A A B, the pair is found at x = 1, and that cell becomes the
                // hint.
                if (cur != null && prev != null && cur.model.canMerge && cur.model.powerup == MatchShapeModel.PowerupType.None && cur.model.type == prev.model.type)
                {
                    hintTile = cur.gridPos;
                    return false;
                }

                prev = cur;
            }
        }

        // Column pass, same rule, comparing each cell with the one at y - 1.
        for (int x = 0; x < grid.cols; ++x)
        {
            prev = grid.tiles[x, 0];
            for (int y = 1; y < grid.rows; ++y)
            {
                cur = grid.tiles[x, y];

                if (cur != null && prev != null && cur.model.canMerge && cur.model.powerup == MatchShapeModel.PowerupType.None && cur.model.type == prev.model.type)
                {
                    hintTile = cur.gridPos;
                    return false;
                }

                prev = cur;
            }
        }

        // No adjacent same-type pair exists anywhere, so no tap can clear anything.
        return true;
    }

    void markFills(Vector2Int basePos)
    {
        MatchTile baseTile = grid.getTile(basePos);

        if (baseTile == null)
        {
            return;
        }

        // A powerup base is marked alone, giving a count of 1, and triggerMarkedClears then takes
        // the powerup branch.
        if (baseTile.model.powerup != MatchShapeModel.PowerupType.None)
        {
            markedTiles.Add(baseTile);
            return;
        }

        MatchGameGrid.GridState baseState = grid.getState(basePos);
        MatchShapeModel.Type targetType = baseTile.model.type;

        // Solid and passthrough bases and non-mergeable tiles leave the mark empty.
        if (baseState == MatchGameGrid.GridState.Solid || baseState == MatchGameGrid.GridState.OpenPassthru)
            return;

        if (!baseTile.model.canMerge)
            return;

        visits.Clear();
        nodeSeen.Clear();

        // The base and its four neighbours are marked seen before the loop, so the base is never
        // re-added and the queue starts non-empty, which the first Dequeue of the do-while relies
        // on.
        nodeSeen.Add(basePos);
        visits.Enqueue(basePos + Vector2Int.down);
        visits.Enqueue(basePos + Vector2Int.right);
        visits.Enqueue(basePos + Vector2Int.up);
        visits.Enqueue(basePos + Vector2Int.left);

        nodeSeen.Add(basePos + Vector2Int.down);
        nodeSeen.Add(basePos + Vector2Int.right);
        nodeSeen.Add(basePos + Vector2Int.up);
        nodeSeen.Add(basePos + Vector2Int.left);

        do
        {
            Vector2Int visit = visits.Dequeue();

            // Neighbours past the grid edge are queued like any other and dropped here.
            if (visit.x >= 0 && visit.y >= 0 && visit.x < grid.cols && visit.y < grid.rows)
            {
                MatchTile tile = grid.tiles[visit.x, visit.y];

                //check if it's a tile, made of the same type, that we haven't seen
                if (tile != null && tile.model.powerup == MatchShapeModel.PowerupType.None && tile.model.type == targetType)
                {
                    // Neighbours are matched only on type and lack of a powerup; their grid state
                    // and canMerge are not checked. A cell of another type stays in nodeSeen,
                    // which is harmless because targetType never changes.
                    markedTiles.Add(tile);

                    Vector2Int visitDown = visit + Vector2Int.down; // add four new nodes to the end of the queue
                    Vector2Int visitRight = visit + Vector2Int.right;
                    Vector2Int visitUp = visit + Vector2Int.up;
                    Vector2Int visitLeft = visit + Vector2Int.left;

                    if (!nodeSeen.Contains(visitDown))
                    {
                        nodeSeen.Add(visitDown);
                        visits.Enqueue(visitDown);
                    }

                    if (!nodeSeen.Contains(visitRight))
                    {
                        nodeSeen.Add(visitRight);
                        visits.Enqueue(visitRight);
                    }

                    if (!nodeSeen.Contains(visitUp))
                    {
                        nodeSeen.Add(visitUp);
                        visits.Enqueue(visitUp);
                    }

                    if (!nodeSeen.Contains(visitLeft))
                    {
                        nodeSeen.Add(visitLeft);
                        visits.Enqueue(visitLeft);
                    }
                }
            }
        }
        while (visits.Count > 0);

        // The base is added last and only when a neighbour matched, so a lone tile gives 0, and
        // three in a row tapped in the middle gives left, right, then base, for a count of 3.
        if (markedTiles.Count > 0)
        {
            markedTiles.Add(baseTile);
        }
    }

    /// <summary>
    /// Entry point for a tap: records the cell, rebuilds markedTiles from it and returns the group
    /// size, which getClearCount also reports.
    /// </summary>
    public override int markClearsFromTile(Vector2Int fromGridPos)
    {
        cellTapped = fromGridPos;
        markedTiles.Clear();
        markFills(fromGridPos);

        clearsThisFrame = markedTiles.Count;

        return clearsThisFrame;
    }

    /// <summary>
    /// This solver has no automatic clears; it empties the marks and reports zero.
    /// </summary>
    public override int markClearsAuto()
    {
        markedTiles.Clear();
        clearsThisFrame = 0;
        return 0;
    }

    public void markTilePowerupFills()
    {
        // Scans every cell in row order through markClearsFromTile, so cellTapped and
        // clearsThisFrame are overwritten as a side effect.
        allSeen.Clear();

        for (int y = 0; y < grid.rows; ++y)
        {
            for (int x = 0; x < grid.cols; ++x)
            {
                Vector2Int pos = new Vector2Int(x, y);

                if (!allSeen.Contains(pos))
                {
                    markClearsFromTile(pos);
                    // Groups of two or more, and a powerup cell on its own, get decals; a lone
                    // plain tile or a blocked cell gets clearCellForPowerup instead.
                    if (markedTiles.Count > 0)
                    {
                        applyMarkedTileDecals();
                        for (int i = 0; i < markedTiles.Count; ++i)
                        {
                            // Only covered cells join allSeen, so a group is labelled from its
                            // first cell in scan order and skipped at its other members.
                            allSeen.Add(markedTiles[i].gridPos);
                        }
                    }
                    else
                    {
                        grid.clearCellForPowerup(pos);
                    }
                }
            }
        }
    }

    /// <summary>
    /// With fewer than fillsToPowerupRocket tiles, every tile is marked with None.
    /// </summary>
    void applyMarkedTileDecals()
    {
        // With the default thresholds, 4 tiles give None, 6 RocketX, 8 Bomb and 12 Spinner. Only
        // RocketX is used here, although a tap spawns RocketX or RocketY at random.
        MatchShapeModel.PowerupType pup = MatchShapeModel.PowerupType.None;

        int fills = markedTiles.Count;

        if (fills >= fillsToPowerupSpinner)
        {
            pup = MatchShapeModel.PowerupType.Spinner;
        }
        else if (fills >= fillsToPowerupBomb)
        {
            pup = MatchShapeModel.PowerupType.Bomb;
        }
        else if (fills >= fillsToPowerupRocket)
        {
            pup = MatchShapeModel.PowerupType.RocketX;
        }

        for (int i = 0; i < fills; ++i)
        {
            grid.markCellForPowerup(markedTiles[i], pup);
        }
    }

    public override int getClearCount()
    {
        // Size of the group from the last markClearsFromTile.
        return clearsThisFrame;
    }

    //find the group of connected powerups around a tile
    void markPowerupFills(Vector2Int basePos)
    {
        // Works like markFills, but the group is every four-way connected tile holding any
        // powerup, and the base is added even without partners, so a lone powerup gives 1. A null,
        // Solid, passthrough or powerup-less base adds nothing.
        MatchTile baseTile = grid.getTile(basePos);
        if (baseTile == null)
        {
            return;
        }
        MatchGameGrid.GridState baseState = grid.getState(basePos);

        if (baseState == MatchGameGrid.GridState.Solid || baseState == MatchGameGrid.GridState.OpenPassthru)
            return;

        if (baseTile.model.powerup == MatchShapeModel.PowerupType.None)
            return;

        visits.Clear();
        nodeSeen.Clear();

        nodeSeen.Add(basePos);
        visits.Enqueue(basePos + Vector2Int.down);
        visits.Enqueue(basePos + Vector2Int.right);
        visits.Enqueue(basePos + Vector2Int.up);
        visits.Enqueue(basePos + Vector2Int.left);

        nodeSeen.Add(basePos + Vector2Int.down);
        nodeSeen.Add(basePos + Vector2Int.right);
        nodeSeen.Add(basePos + Vector2Int.up);
        nodeSeen.Add(basePos + Vector2Int.left);

        do
        {
            Vector2Int visit = visits.Dequeue();

            if (visit.x >= 0 && visit.y >= 0 && visit.x < grid.cols && visit.y < grid.rows)
            {
                MatchTile tile = grid.tiles[visit.x, visit.y];

                //check if it's a powerup tile that we haven't seen
                if (tile != null && tile.model.powerup != MatchShapeModel.PowerupType.None)
                {
                    markedTiles.Add(tile);

                    Vector2Int visitDown = visit + Vector2Int.down; // add four new nodes to the end of the queue
                    Vector2Int visitRight = visit + Vector2Int.right;
                    Vector2Int visitUp = visit + Vector2Int.up;
                    Vector2Int visitLeft = visit + Vector2Int.left;

                    if (!nodeSeen.Contains(visitDown))
                    {
                        nodeSeen.Add(visitDown);
                        visits.Enqueue(visitDown);
                    }

                    if (!nodeSeen.Contains(visitRight))
                    {
                        nodeSeen.Add(visitRight);
                        visits.Enqueue(visitRight);
                    }

                    if (!nodeSeen.Contains(visitUp))
                    {
                        nodeSeen.Add(visitUp);
                        visits.Enqueue(visitUp);
                    }

                    if (!nodeSeen.Contains(visitLeft))
                    {
                        nodeSeen.Add(visitLeft);
                        visits.Enqueue(visitLeft);
                    }
                }
            }
        }
        while (visits.Count > 0);

        markedTiles.Add(baseTile);
    }

    /// <summary>
    /// Gathers the powerup group at cell, collapses the partners into it and picks the merged kind;
    /// it returns false, with Unknown and None, when the group is empty.
    /// </summary>
    bool combinePowerups(Vector2Int cell, out MatchShapeModel.Type tileType, out MatchShapeModel.PowerupType pupType)
    {
        tileType = MatchShapeModel.Type.Unknown;
        pupType = MatchShapeModel.PowerupType.None;

        MatchTile tile = grid.getTile(cell);

        markedTiles.Clear();
        markPowerupFills(cell);

        int markCount = markedTiles.Count;
        if (markCount <= 0) return false;

        int bombs = 0;
        int spinners = 0;
        int rockets = 0;

        // Each marked tile, the base included, falls into exactly one count: spinner variants,
        // bomb variants, or anything else, which counts as a rocket.
        for (int i = 0; i < markCount; ++i)
        {
            switch (markedTiles[i].model.powerup)
            {
                case MatchShapeModel.PowerupType.Spinner:
                case MatchShapeModel.PowerupType.DoubleSpinner:
                case MatchShapeModel.PowerupType.SpinnerBomb:
                case MatchShapeModel.PowerupType.SpinnerRocket:
                    {
                        spinners++;

                        //use the first spinner color
                        if (tileType == MatchShapeModel.Type.Unknown)
                        {
                            // markedTiles is in breadth-first order with the base last, so the
                            // colour comes from the first spinner reached; it stays Unknown when
                            // there is no spinner.
                            tileType = markedTiles[i].model.type;
                        }
                        break;
                    }
                case MatchShapeModel.PowerupType.Bomb:
                case MatchShapeModel.PowerupType.DoubleBomb:
                    {
                        bombs++;
                        break;
                    }
                default:
                    {
                        rockets++;
                        break;
                    }
            }
        }

        // markPowerupFills adds the base last, so the loop stops before it: every partner
        // collapses into the tapped cell.
        for (int i = 0; i < markCount - 1; ++i)
        {
            grid.collapseCells(markedTiles[i].gridPos, cell, MatchGameGrid.RefillLength.Medium, true);
        }

        // Priority is spinner, then bomb, then rocket. Examples: spinner + bomb gives SpinnerBomb,
        // two spinners + rocket gives DoubleSpinner, bomb + rocket gives RocketTriple, two rockets
        // give RocketDouble.
        if (spinners != 0)
        {
            if (spinners >= 2)
            {
                pupType = MatchShapeModel.PowerupType.DoubleSpinner;
            }
            else if (bombs != 0)
            {
                pupType = MatchShapeModel.PowerupType.SpinnerBomb;
            }
            else if (rockets != 0)
            {
                pupType = MatchShapeModel.PowerupType.SpinnerRocket;
            }
            else
            {
                pupType = MatchShapeModel.PowerupType.Spinner;
            }
        }
        else if (bombs != 0)
        {
            if (bombs >= 2)
            {
                pupType = MatchShapeModel.PowerupType.DoubleBomb;
            }
            else if (rockets != 0)
            {
                pupType = MatchShapeModel.PowerupType.RocketTriple;
            }
            else
            {
                pupType = MatchShapeModel.PowerupType.Bomb;
            }
        }
        else if (rockets != 0)
        {
            if (rockets >= 2)
            {
                pupType = MatchShapeModel.PowerupType.RocketDouble;
            }
            else
            {
                // One rocket means the base is alone, so it keeps its own kind, such as RocketY.
                pupType = tile.model.powerup;
            }
        }
        else
        {
            pupType = tile.model.powerup;
        }
        return true;
    }

    //spawn powerups on fills if needed
    public override IEnumerator triggerMarkedClears()
    {
        // Coroutine that acts on the mark left by markClearsFromTile; it stops at once if the
        // tapped cell is now empty.
        MatchTile hitTile = grid.getTile(cellTapped);

        if (hitTile == null)
            yield break;

        // Short refill for plain clears; a powerup tap replaces it with the grid's refill for the
        // merged kind.
        MatchGameGrid.RefillLength refillLen = MatchGameGrid.RefillLength.Short;

        if (hitTile.model.powerup != MatchShapeModel.PowerupType.None)
        {
            MatchShapeModel.Type tileType;
            MatchShapeModel.PowerupType pupType;

            // The result is ignored. This call replaces the fill mark with the powerup group and
            // has already collapsed the partners into cellTapped.
            combinePowerups(cellTapped, out tileType, out pupType);

            int count = markedTiles.Count;
            refillLen = grid.getRefillForPowerup(pupType);

            // Every group member, the tapped tile included, is defused before the tapped cell is
            // cleared and the merged powerup is spawned there.
            for (int i = 0; i < count; ++i)
            {
                grid.defuseCell(markedTiles[i].gridPos);
            }

            grid.clearCell(cellTapped, refillLen, true, false, false);

            var powerupGo = MatchTileSpawner.instance.spawnPowerup(pupType);

            // When the spawner returns an object, its MatchPowerup is started at the tapped cell's
            // world position with the first spinner's colour, the merged kind and the original
            // tile.
            if (powerupGo != null)
            {
                MatchPowerup powerup = powerupGo.GetComponentInChildren<MatchPowerup>();
                Vector3 tilePos = grid.worldPosition(cellTapped.x, cellTapped.y);
                powerup.spawn(grid, scoreDelegate, tilePos, cellTapped, tileType, pupType, hitTile, null);
            }
        }
        else
        {

            int fills = markedTiles.Count;
            // Every plain tap is scored with its fill count, even a count of 0 from a lone tile.
            scoreDelegate.scoreFill(fills, hitTile.model.type, hitTile.getPosition());

            // While Rocket is the smallest threshold, this reduces to fills >= fillsToPowerupRocket.
            if (fills >= fillsToPowerupSpinner || fills >= fillsToPowerupBomb || fills >= fillsToPowerupRocket)
            {
                // The loop includes the base, which is cellTapped itself. The powerup is then
                // spawned in that cell, and each spawn is yielded, so this coroutine waits on what
                // spawnPowerupTile returns.
                for (int i = 0; i < fills; ++i)
                {
                    grid.collapseCells(markedTiles[i].gridPos, cellTapped, refillLen, true);
                }

                if (fills >= fillsToPowerupSpinner)
                {
                    yield return grid.spawnPowerupTile(cellTapped, hitTile.model.type, MatchShapeModel.PowerupType.Spinner);
                }
                else if (fills >= fillsToPowerupBomb)
                {
                    yield return grid.spawnPowerupTile(cellTapped, hitTile.model.type, MatchShapeModel.PowerupType.Bomb);
                }
                else if (fills >= fillsToPowerupRocket)
                {
                    // With the defaults, five or six tiles get a rocket whose axis is a coin flip
                    // from MultiplayerModel.Random.
                    if (MultiplayerModel.Random.Bool())
                    {
                        yield return grid.spawnPowerupTile(cellTapped, hitTile.model.type, MatchShapeModel.PowerupType.RocketX);
                    }
                    else
                    {
                        yield return grid.spawnPowerupTile(cellTapped, hitTile.model.type, MatchShapeModel.PowerupType.RocketY);
                    }
                }
            }
            else
            {
                // Groups below the rocket threshold, 2 to 4 tiles with the defaults, are triggered
                // cell by cell with the short refill; an empty mark triggers nothing.
                for (int i = 0; i < fills; ++i)
                {
                    grid.triggerCell(markedTiles[i].gridPos, refillLen, true, false);
                }
            }
        }
    }
}
