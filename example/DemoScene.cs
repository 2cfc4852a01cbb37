/*
 * Builds a whole level in code and returns its MatchGame, ready for the first frame. build
 * creates, under one root, the spawner with its shape models and prefabs, the timer view with its
 * texts, effects and audio, and then the game and its grid. It then sends Awake to every object
 * under the root, and only afterwards Start. The private helpers make the children, the inactive
 * prefabs kept off the root, and the shape models.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code the scene that Unity would load for a level, then sends Awake and Start to it
/// as Unity does. Tiles and fx are blank: a tile is its model, an effect its name or Text.
/// </summary>
public static class DemoScene
{
    /// <summary>
    /// Letter i names colour Type i. Program.print reads this string back by the tile's type index,
    /// so the order must match the first six values of Type.
    /// </summary>
    public const string colours = "RGBYPO";

    public static MatchGame build()
    {
        EngineLoop.clear();
        GameObject root = new GameObject("scene");

        // The tile prefab has no Text, only a MatchTile, and every shape model points at this one
        // prefab.
        GameObject tilePrefab = prefab("tile");
        tilePrefab.AddComponent<MatchTile>();
        GameObject collect = prefab("collect");
        GameObject collectSpinner = prefab("spin collect");
        // The decal names r, b and s are the letters print shows for a rocket, bomb or spinner
        // decal, and every base shape shares these three sprites.
        Sprite[] decals = { new Sprite { name = "r" }, new Sprite { name = "b" }, new Sprite { name = "s" } };

        MatchTileSpawner spawner = child(root, "spawner").AddComponent<MatchTileSpawner>();
        spawner.shapesBase = new MatchShapeModel[colours.Length];
        spawner.shapeColoredSpinner = new MatchShapeModel[colours.Length];
        // Each colour gets a plain shape with decals and a spinner shape of the same Type, titled
        // for example "R" and "R spinner". The spinners are given no decals.
        for (int i = 0; i < colours.Length; i++)
        {
            MatchShapeModel.Type type = (MatchShapeModel.Type)i;
            spawner.shapesBase[i] = shape(colours[i].ToString(), type, MatchShapeModel.PowerupType.None, tilePrefab, collect, collectSpinner);
            spawner.shapesBase[i].hasDecals = true;
            spawner.shapesBase[i].decalSpriteRocket = decals[0];
            spawner.shapesBase[i].decalSpriteBomb = decals[1];
            spawner.shapesBase[i].decalSpriteSpin = decals[2];
            spawner.shapeColoredSpinner[i] = shape(colours[i] + " spinner", type, MatchShapeModel.PowerupType.Spinner, tilePrefab, collect, collectSpinner);
        }
        // The four common power-ups have no colour, so they take Type.Unknown.
        MatchShapeModel.Type none = MatchShapeModel.Type.Unknown;
        spawner.shapeCommonRow = shape("row", none, MatchShapeModel.PowerupType.RocketX, tilePrefab, collect, collectSpinner);
        spawner.shapeCommonCol = shape("column", none, MatchShapeModel.PowerupType.RocketY, tilePrefab, collect, collectSpinner);
        spawner.shapeCommonBomb = shape("bomb", none, MatchShapeModel.PowerupType.Bomb, tilePrefab, collect, collectSpinner);
        spawner.shapeCommonSpinner = shape("spinner", none, MatchShapeModel.PowerupType.Spinner, tilePrefab, collect, collectSpinner);
        spawner.prespawnPool = new MatchTile[0];
        spawner.poolTransform = child(root, "pool").transform;
        spawner.fxParent = child(root, "fx").transform;
        spawner.tileHintPrefab = prefab("hint");
        // Each power-up prefab carries a MatchPowerup, which MatchGameGrid.triggerCell fetches
        // with GetComponentInChildren from whatever spawnPowerup returns.
        spawner.powerupPrefabRocketX = powerupPrefab(MatchShapeModel.PowerupType.RocketX);
        spawner.powerupPrefabRocketY = powerupPrefab(MatchShapeModel.PowerupType.RocketY);
        spawner.powerupPrefabRocketDouble = powerupPrefab(MatchShapeModel.PowerupType.RocketDouble);
        spawner.powerupPrefabRocketTriple = powerupPrefab(MatchShapeModel.PowerupType.RocketTriple);
        spawner.powerupPrefabBomb = powerupPrefab(MatchShapeModel.PowerupType.Bomb);
        spawner.powerupPrefabDoubleBomb = powerupPrefab(MatchShapeModel.PowerupType.DoubleBomb);
        spawner.powerupPrefabSpin = powerupPrefab(MatchShapeModel.PowerupType.Spinner);
        spawner.powerupPrefabSpinBomb = powerupPrefab(MatchShapeModel.PowerupType.SpinnerBomb);
        spawner.powerupPrefabSpinRocket = powerupPrefab(MatchShapeModel.PowerupType.SpinnerRocket);
        spawner.powerupPrefabSpinSpin = powerupPrefab(MatchShapeModel.PowerupType.DoubleSpinner);

        GameObject viewGo = child(root, "timer view");
        MatchTimerView view = viewGo.AddComponent<MatchTimerView>();
        view.scoreText = child(viewGo, "score text").AddComponent<Text>();
        view.scoreText.text = "0";
        view.movesText = child(viewGo, "moves text").AddComponent<Text>();
        view.timeText = child(viewGo, "time text").AddComponent<Text>();
        // GameTimerView.Update shows the ceiling of 122 minus the seconds since load, so the timer
        // reads "2:02" at start.
        view.timeLimit = 122f;
        view.fxParent = child(viewGo, "score").transform;
        view.fxParentCombo = child(viewGo, "combo").transform;
        view.fxParentBonus = child(viewGo, "bonus").transform;
        // Effect prefabs get a Text, even an empty one, because setText, MatchBonusView and print
        // each look one up with GetComponentInChildren.
        view.scoreAddPrefab = prefab("score add", "");
        view.scoreAddComboPrefab = prefab("score combo", "");
        view.boardLockedPrefab = prefab("board locked", "BOARD LOCKED");
        view.warnMovesPrefab = prefab("warn moves", "");
        view.warnMovesPrefab.AddComponent<MatchMoveWarningView>();
        view.bonusPrefabSubgoalComplete = bonusPrefab("subgoal bonus");
        view.bonusPrefabAllGoalsComplete = bonusPrefab("all goals bonus");
        view.bonusPrefabExtraMoves = bonusPrefab("extra moves bonus");
        view.animatorMoves = child(viewGo, "moves animator").AddComponent<Animator>();
        view.animatorTime = child(viewGo, "time animator").AddComponent<Animator>();
        view.triggerWarnMoves = "warnMoves";
        view.triggerWarnTime = "warnTime";
        // The AudioSource sits on the audio object itself, and the clips carry only names.
        MatchAudioModel audio = child(viewGo, "audio").AddComponent<MatchAudioModel>();
        audio.audioSource = audio.gameObject.AddComponent<AudioSource>();
        audio.warnMoves10 = new AudioClip { name = "warn-moves-10" };
        audio.warnMoves5 = new AudioClip { name = "warn-moves-5" };
        audio.warnMoves3 = new AudioClip { name = "warn-moves-3" };
        audio.warnMoves2 = new AudioClip { name = "warn-moves-2" };
        audio.warnMoves1 = new AudioClip { name = "warn-moves-1" };
        view.matchAudioModel = audio;

        MatchGame game = child(root, "game").AddComponent<MatchGame>();
        game.grid = child(root, "grid").AddComponent<MatchGameGrid>();
        game.timerView = view;
        game.moveLimit = 12;

        // All Awakes run before any Start: the grid allocates its tile array in Awake, and
        // MatchGame.Start fills it. The prefabs are not under the root, so they get neither
        // message.
        foreach (string message in new[] { "Awake", "Start" })
        {
            foreach (Transform tf in root.GetComponentsInChildren<Transform>())
            {
                tf.gameObject.SendMessage(message);
            }
        }
        return game;
    }

    /// <summary>
    /// Passing false leaves the new object at its parent's origin.
    /// </summary>
    static GameObject child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// A prefab lies outside the scene and inactive; label gives it a Text.
    /// </summary>
    static GameObject prefab(string name, string label = null)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        if (label != null)
        {
            go.AddComponent<Text>().text = label;
        }
        return go;
    }

    static GameObject powerupPrefab(MatchShapeModel.PowerupType type)
    {
        GameObject go = prefab(type.ToString());
        go.AddComponent<MatchPowerup>();
        return go;
    }

    /// <summary>
    /// The empty Text is where MatchBonusView.show writes its "+" amount.
    /// </summary>
    static GameObject bonusPrefab(string name)
    {
        GameObject go = prefab(name, "");
        go.AddComponent<MatchBonusView>();
        return go;
    }

    /// <summary>
    /// Each call makes a new model. All models share the given tile prefab and both collect
    /// effects, and clearCell picks fxCollectSpinner when a spinner took the tile.
    /// </summary>
    static MatchShapeModel shape(string title, MatchShapeModel.Type type, MatchShapeModel.PowerupType powerup, GameObject tilePrefab, GameObject fxCollect, GameObject fxCollectSpinner)
    {
        MatchShapeModel model = ScriptableObject.CreateInstance<MatchShapeModel>();
        model.title = title;
        model.type = type;
        model.powerup = powerup;
        model.tilePrefab = tilePrefab;
        model.fxCollect = fxCollect;
        model.fxCollectSpinner = fxCollectSpinner;
        return model;
    }
}
