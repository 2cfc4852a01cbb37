using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// One test a job of the tap game, played through MatchGame on the program's scene.
/// </summary>
public class JobTests
{
    [Fact]
    public void tapOnGroupClearsScoresCountsMoveAndRefills()
    {
        MatchGame game = Board.plain();
        Board.paint(game, 'P', 0, 0, 1, 0, 0, 1);
        MatchTile above = game.grid.tiles[0, 2];

        Board.tap(game, 1, 0);

        Assert.Equal("30", game.timerView.scoreText.text);
        Assert.Equal("11", game.timerView.movesText.text);
        Assert.Same(above, game.grid.tiles[0, 0]);
        Assert.Equal(new Vector2Int(0, 0), above.gridPos);
        Assert.All(game.grid.tiles.Cast<MatchTile>(), tile => Assert.NotNull(tile));
    }

    [Fact]
    public void tapOnLoneTileOrOffBoardChangesNothing()
    {
        MatchGame game = Board.plain();
        MatchShapeModel[] before = game.grid.tiles.Cast<MatchTile>().Select(tile => tile.model).ToArray();

        Board.tap(game, 3, 3);
        Board.tap(game, -1, 0);
        Board.tap(game, 0, 8);

        Assert.Equal(before, game.grid.tiles.Cast<MatchTile>().Select(tile => tile.model));
        Assert.Equal("12", game.timerView.movesText.text);
        Assert.Equal("0", game.timerView.scoreText.text);
    }

    [Theory]
    [InlineData(5, 1, MatchShapeModel.Type.Unknown)]
    [InlineData(7, 4, MatchShapeModel.Type.Unknown)]
    [InlineData(9, 6, MatchShapeModel.Type.BasicBlock5)]
    public void bigGroupLeavesPowerupOnTappedCell(int size, int strictClass, MatchShapeModel.Type type)
    {
        MatchGame game = Board.plain();
        for (int i = 0; i < size; i++)
        {
            Board.paint(game, 'P', i % 8, i / 8);
        }

        Board.tap(game, 0, 0);

        MatchShapeModel made = game.grid.tiles[0, 0].model;
        Assert.Equal(strictClass, MatchShapeModel.PowerupClass(made.powerup, true));
        Assert.Equal(type, made.type);
    }

    [Fact]
    public void settledBoardShowsDecalsOnlyOnGroupsBigEnoughForPowerup()
    {
        MatchGame game = Board.plain();
        Board.paint(game, 'P', 0, 0, 1, 0, 2, 0, 3, 0, 4, 0, 0, 4, 1, 4, 2, 4);
        Board.paint(game, 'O', 6, 7, 7, 7);

        Board.tap(game, 7, 7);

        Assert.All(Enumerable.Range(0, 5), x => Assert.Equal("r", game.grid.tiles[x, 0].decal?.name));
        Assert.Null(game.grid.tiles[5, 0].decal);
        Assert.Null(game.grid.tiles[0, 4].decal);
    }

    [Fact]
    public void tapOnConnectedPowerupsFiresCombinedEffect()
    {
        MatchGame game = Board.plain();
        Board.paint(game, '*', 3, 3);
        Board.paint(game, '-', 4, 3);
        MatchTile[] outside = { game.grid.tiles[0, 0], game.grid.tiles[7, 1] };
        MatchTile partner = game.grid.tiles[4, 3];

        game.tap(new Vector2Int(3, 3));
        Board.frames(3, () => false);
        // The partner collapses into the tapped cell before it goes back to its pool.
        Assert.True(partner.gameObject.activeSelf);
        Assert.True(partner.getPosition().x < game.grid.worldPosition(4, 3).x);
        Board.frames(1000, () => !game.moving);

        // Bomb and rocket make RocketTriple: rows and columns 2 to 4, 39 cells less the two power-ups.
        Assert.Equal("370", game.timerView.scoreText.text);
        Assert.Same(outside[0], game.grid.tiles[0, 0]);
        Assert.Same(outside[1], game.grid.tiles[7, 1]);
    }

    [Fact]
    public void openBoardHintsAndLockedBoardShowsBanner()
    {
        MatchGame game = Board.plain();
        MatchTileSpawner spawner = MatchTileSpawner.instance;
        spawner.setTileAdjust(0, 1 - MatchShapeModel.TypeCountTap);
        Board.paint(game, 'P', 6, 7, 7, 7);

        Board.tap(game, 6, 7);

        Transform hint = spawner.poolTransform.children.Single(tf => tf.gameObject.name == "hint" && tf.gameObject.activeSelf);
        Assert.Equal(game.grid.worldPosition(7, 7), hint.position);
        Assert.DoesNotContain("BOARD LOCKED", Board.showing(game.timerView.fxParentBonus));

        spawner.getModel(0).canMerge = false;
        Board.paint(game, 'P', 0, 7, 1, 7);
        Board.tap(game, 0, 7);

        Assert.Contains("BOARD LOCKED", Board.showing(game.timerView.fxParentBonus));
    }

    [Fact]
    public void scoreShowsPopupInAddColourAndComboStyleForPowerupGroups()
    {
        MatchGame game = Board.plain();
        Board.paint(game, 'O', 0, 7, 1, 7, 2, 7, 3, 7, 4, 7);
        Board.paint(game, 'P', 0, 0, 1, 0, 2, 0);

        Board.tap(game, 0, 7);
        Board.tap(game, 0, 0);

        MatchTimerView view = game.timerView;
        Assert.Equal(new[] { "+50" }, Board.showing(view.fxParentCombo));
        Text popup = view.fxParent.children.Single(tf => tf.gameObject.activeSelf).GetComponentInChildren<Text>();
        Assert.Equal("+30", popup.text);
        Assert.Equal(view.colorScoreAdd with { a = 1f }, popup.color with { a = 1f });
    }

    [Fact]
    public void moveWarningsPlaySoundTriggerAndViewAtTenFiveThreeTwoAndOneLeft()
    {
        StringWriter console = Board.capture();
        MatchGame game = Board.plain();
        game.moveLimit = 11;
        Board.paint(game, 'P', 0, 0, 1, 0);

        Board.tap(game, 0, 0);
        foreach (int left in new[] { 5, 3, 2, 1 })
        {
            game.timerView.setMoves(11 - left, 11);
        }

        foreach (int left in new[] { 10, 5, 3, 2, 1 })
        {
            Assert.Contains("[sound warn-moves-" + left + "]", console.ToString());
            Assert.Contains(left.ToString(), Board.showing(game.timerView.fxParentBonus));
        }
        Assert.Equal(5, console.ToString().Split("[trigger warnMoves]").Length - 1);
    }

    [Fact]
    public void timeTriggerFiresOnceUnderTwoMinutes()
    {
        StringWriter console = Board.capture();
        MatchGame game = DemoScene.build();

        Board.frames(1000, () => Time.timeSinceLevelLoad > 2.95f);
        Assert.Equal("2:00", game.timerView.timeText.text);
        Assert.DoesNotContain("[trigger warnTime]", console.ToString());

        Board.frames(1000, () => Time.timeSinceLevelLoad > 3.05f);
        Assert.Equal("1:59", game.timerView.timeText.text);
        Assert.Contains("[trigger warnTime]", console.ToString());
    }

    [Fact]
    public void bonusFliesOutLeftRightOrDown()
    {
        MatchTimerView view = DemoScene.build().timerView;
        int[] sides = { -1, 0, 1 };

        for (int dirIndex = 0; dirIndex < 3; dirIndex++)
        {
            view.setMatchScoreWithBonus(100f * (dirIndex + 1), (MatchTimerView.BonusType)dirIndex, dirIndex, Vector3.zero);
            Transform fly = view.fxParentBonus.children.Last();
            Board.frames(10, () => false);

            Assert.Equal("+100", fly.GetComponentInChildren<Text>().text);
            Assert.Equal(sides[dirIndex], System.Math.Sign(fly.position.x));
            Assert.True(fly.position.y < 0f);
        }
    }
}
