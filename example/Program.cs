using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Does Unity's part for the tap game: builds the scene, turns each typed "x y" into a tap on that
/// cell, runs frames until the move has played and prints the board. An empty line ends it.
/// </summary>
public static class Program
{
    const string powerups = " -|+#*X@@@@";

    public static void Main()
    {
        MatchGame game = DemoScene.build();
        EngineLoop.frame();
        Console.WriteLine("Tap a cell by typing \"x y\" (x from the left, y from the bottom, both from 0); an empty line ends.");
        print(game);
        string line;
        while (!string.IsNullOrWhiteSpace(line = Console.ReadLine()))
        {
            string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int x;
            int y;
            if (parts.Length == 2 && int.TryParse(parts[0], out x) && int.TryParse(parts[1], out y))
            {
                game.tap(new Vector2Int(x, y));
            }
            else
            {
                Console.WriteLine("type two numbers: x y");
            }
            do
            {
                EngineLoop.frame();
            }
            while (game.moving);
            print(game);
        }
    }

    /// <summary>
    /// Each cell shows its colour (RGBYPO), its power-up (- row, | column, * bomb, @ spinner) and
    /// the decal of the power-up its group would make (r, b, s).
    /// </summary>
    static void print(MatchGame game)
    {
        MatchGameGrid grid = game.grid;
        for (int y = grid.rows - 1; y >= 0; --y)
        {
            string row = y + " ";
            for (int x = 0; x < grid.cols; ++x)
            {
                MatchTile tile = grid.tiles[x, y];
                if (tile == null)
                {
                    row += " .  ";
                    continue;
                }
                int type = (int)tile.model.type;
                row += (type >= 0 ? DemoScene.colours[type] : ' ').ToString() + powerups[(int)tile.model.powerup] + (tile.decal != null ? tile.decal.name : " ") + " ";
            }
            Console.WriteLine(row);
        }
        string columns = "  ";
        for (int x = 0; x < grid.cols; ++x)
        {
            columns += " " + x + "  ";
        }
        Console.WriteLine(columns);

        MatchTimerView view = game.timerView;
        Console.WriteLine("score " + view.scoreText.text + "   moves left " + view.movesText.text + "   time " + view.timeText.text);
        string effects = "";
        foreach (Transform parent in new[] { view.fxParent, view.fxParentCombo, view.fxParentBonus })
        {
            foreach (Transform fx in parent.children)
            {
                if (fx.gameObject.activeSelf)
                {
                    effects += "  " + parent.gameObject.name + " " + fx.GetComponentInChildren<Text>().text;
                }
            }
        }
        Console.WriteLine("showing:" + (effects.Length > 0 ? effects : " nothing"));
    }
}
