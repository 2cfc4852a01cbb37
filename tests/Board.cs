using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

// The engine stand-in keeps one scene in static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Crafts boards on the program's own scene: a checkerboard of R, G, B and Y with no pair, then the
/// tiles a test paints on it (RGBYPO colours, - and | rockets, * bomb, lower case coloured spinners).
/// </summary>
public static class Board
{
    public static MatchGame plain()
    {
        MatchGame game = DemoScene.build();
        for (int y = 0; y < game.grid.rows; ++y)
        {
            for (int x = 0; x < game.grid.cols; ++x)
            {
                paint(game, DemoScene.colours[(x + 2 * y) % 4], x, y);
            }
        }
        return game;
    }

    public static void paint(MatchGame game, char kind, params int[] xys)
    {
        MatchTileSpawner spawner = MatchTileSpawner.instance;
        int colour = DemoScene.colours.IndexOf(char.ToUpper(kind));
        MatchShapeModel model = kind == '-' ? spawner.shapeCommonRow
            : kind == '|' ? spawner.shapeCommonCol
            : kind == '*' ? spawner.shapeCommonBomb
            : char.IsLower(kind) ? spawner.shapeColoredSpinner[colour]
            : spawner.getModel(colour);
        for (int i = 0; i < xys.Length; i += 2)
        {
            game.grid.tiles[xys[i], xys[i + 1]].setModel(model);
        }
    }

    /// <summary>
    /// Taps the cell and runs frames until the move has played.
    /// </summary>
    public static void tap(MatchGame game, int x, int y)
    {
        game.tap(new Vector2Int(x, y));
        frames(game.moving ? 1000 : 1, () => !game.moving);
        Assert.False(game.moving);
    }

    public static void frames(int most, System.Func<bool> until)
    {
        for (int i = 0; i < most && !until(); i++)
        {
            EngineLoop.frame();
        }
    }

    /// <summary>
    /// Sends what the program prints (sounds and animator triggers) to the returned writer.
    /// </summary>
    public static StringWriter capture()
    {
        StringWriter console = new StringWriter();
        System.Console.SetOut(console);
        return console;
    }

    /// <summary>
    /// The texts of the active effects under parent.
    /// </summary>
    public static List<string> showing(Transform parent)
    {
        return parent.children.Where(tf => tf.gameObject.activeSelf).Select(tf => tf.GetComponentInChildren<Text>().text).ToList();
    }
}
