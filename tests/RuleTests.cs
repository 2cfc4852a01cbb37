using UnityEngine;
using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// The rules that the jobs rest on: power-up merges and ranks, the lock check, where fills start,
/// the spawner, and the score and move views' edge cases.
/// </summary>
public class RuleTests
{
    static MatchGameFillSolver solverOn(MatchGame game)
    {
        MatchGameFillSolver solver = new MatchGameFillSolver();
        solver.setup(game.grid, game);
        return solver;
    }

    [Theory]
    [InlineData('r', 'g', "DoubleSpinner")]
    [InlineData('r', '*', "SpinnerBomb")]
    [InlineData('r', '-', "SpinnerRocket")]
    [InlineData('*', '*', "DoubleBomb")]
    [InlineData('*', '-', "RocketTriple")]
    [InlineData('-', '|', "RocketDouble")]
    [InlineData('*', ' ', "Bomb")]
    public void connectedPowerupsMergeIntoOne(char tapped, char partner, string fired)
    {
        MatchGame game = Board.plain();
        Board.paint(game, tapped, 3, 3);
        if (partner != ' ')
        {
            Board.paint(game, partner, 4, 3);
        }

        Board.tap(game, 3, 3);

        string[] spawned = MatchTileSpawner.instance.fxParent.children.Select(tf => tf.gameObject.name).Where(name => !name.Contains("collect")).ToArray();
        Assert.Equal(new[] { fired }, spawned);
    }

    [Fact]
    public void powerupRanksLooseByFamilyAndStrictByType()
    {
        MatchShapeModel.PowerupType[] all = Enum.GetValues<MatchShapeModel.PowerupType>();

        Assert.Equal(new[] { 0, 1, 1, 1, 1, 2, 2, 3, 3, 3, 3 }, all.Select(pup => MatchShapeModel.PowerupClass(pup)));
        Assert.Equal(new[] { 0, 1, 1, 2, 3, 4, 5, 6, 7, 8, 9 }, all.Select(pup => MatchShapeModel.PowerupClass(pup, true)));
    }

    [Fact]
    public void lockCheckFindsRowPairFirstAndPassesOverPowerupsAndUnmergeableTiles()
    {
        MatchGame game = Board.plain();
        MatchGameFillSolver solver = solverOn(game);
        Board.paint(game, '*', 0, 0, 1, 0);
        Board.paint(game, 'O', 3, 0, 4, 0);
        MatchTileSpawner.instance.getModel(MatchShapeModel.Type.BasicBlock6).canMerge = false;

        Assert.True(solver.checkBoardLocked());

        Board.paint(game, 'P', 6, 0, 6, 1, 2, 5, 3, 5);
        Assert.False(solver.checkBoardLocked());
        Vector2Int tileA;
        Vector2Int tileB;
        solver.getHintCells(out tileA, out tileB);
        Assert.Equal(new Vector2Int(3, 5), tileA);
        Assert.Equal(new Vector2Int(-1, -1), tileB);
    }

    [Fact]
    public void fillsStartOnlyOnOpenCellsWithMergeableTiles()
    {
        MatchGame game = Board.plain();
        MatchGameFillSolver solver = solverOn(game);
        Board.paint(game, 'P', 0, 0, 1, 0);
        MatchGameGrid.GridState[] states = new MatchGameGrid.GridState[64];
        game.grid.states = states;

        states[0] = MatchGameGrid.GridState.Solid;
        Assert.Equal(0, solver.markClearsFromTile(new Vector2Int(0, 0)));
        states[0] = MatchGameGrid.GridState.OpenPassthru;
        Assert.Equal(0, solver.markClearsFromTile(new Vector2Int(0, 0)));
        states[0] = MatchGameGrid.GridState.Open;
        Assert.Equal(2, solver.markClearsFromTile(new Vector2Int(0, 0)));
        MatchTileSpawner.instance.getModel(MatchShapeModel.Type.BasicBlock5).canMerge = false;
        Assert.Equal(0, solver.markClearsFromTile(new Vector2Int(0, 0)));
    }

    [Fact]
    public void spawnerChannelsGoRoundTheirSeededPoolAndSkipBlockedTypes()
    {
        DemoScene.build();
        MatchTileSpawner.instance.setShapeCount(true);

        MatchShapeModel.Type[] types = Enumerable.Range(0, 40).Select(i => MatchTileSpawner.spawnRandom(3).model.type).ToArray();
        Assert.Equal(types.Take(20), types.Skip(20));
        Assert.True(types.Distinct().Count() > 1);

        MatchShapeModel.Type[] blocked = Enumerable.Range(0, 40).Select(i => MatchTileSpawner.spawnRandom(3, 0, 2).model.type).ToArray();
        Assert.DoesNotContain(MatchShapeModel.Type.BasicBlock1, blocked);
        Assert.DoesNotContain(MatchShapeModel.Type.BasicBlock3, blocked);
    }

    [Fact]
    public void spawnerShapeCountsFollowStyleAndAdjustments()
    {
        DemoScene.build();
        MatchTileSpawner spawner = MatchTileSpawner.instance;
        Assert.Equal(MatchShapeModel.TypeCountTap, spawner.activeShapeCount);

        spawner.setTileAdjust(1, -1);
        Assert.Equal(MatchShapeModel.TypeCountTap - 1, spawner.activeShapeCount);
        spawner.setShapeCount(true);
        Assert.Equal(MatchShapeModel.TypeCountSwap + 1, spawner.activeShapeCount);
    }

    [Fact]
    public void spawnerLooksUpModelsByTypePowerupAndClass()
    {
        DemoScene.build();
        MatchTileSpawner spawner = MatchTileSpawner.instance;

        Assert.Same(spawner.shapesBase[2], spawner.getModel(2));
        Assert.Same(spawner.shapesBase[2], spawner.getModel(MatchShapeModel.Type.BasicBlock3));
        Assert.Null(spawner.getModel(MatchShapeModel.Type.Unknown));
        Assert.Null(spawner.getModel(6));
        Assert.Same(spawner.shapeCommonCol, spawner.getPowerupModel(MatchShapeModel.PowerupType.RocketY));
        Assert.Null(spawner.getPowerupModel(MatchShapeModel.PowerupType.RocketDouble));
        Assert.Same(spawner.shapeCommonBomb, spawner.getPowerupClass(1));
        Assert.Null(spawner.getPowerupClass(3));
    }

    [Fact]
    public void unchangedScoreShowsNoPopup()
    {
        MatchTimerView view = DemoScene.build().timerView;

        Assert.Equal(0f, view.setMatchScore(0f, Vector3.zero, false));
        Assert.Empty(Board.showing(view.fxParent));
    }

    [Fact]
    public void noMoveWarningAtFourLeftOrWithoutLimit()
    {
        StringWriter console = Board.capture();
        MatchTimerView view = DemoScene.build().timerView;

        view.warnMoves(8, 12, Vector3.zero);
        view.warnMoves(3, 0, Vector3.zero);

        Assert.Equal("", console.ToString());
        Assert.Empty(Board.showing(view.fxParentBonus));
    }
}
