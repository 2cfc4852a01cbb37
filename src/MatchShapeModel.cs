/*
 * Defines a Unity ScriptableObject asset that describes one kind of tile for a match game: its
 * art, its type and powerup, its behaviour flags, linked shapes and prefabs. Instances are made in
 * the editor through the Create Asset menu entry. The Odin Inspector attributes only arrange how
 * the fields appear in the inspector. The static PowerupClass method turns a powerup value into a
 * number, either by family or by a finer rank.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "Match Game Shape", menuName = "Tether/Match/New Shape")]
public class MatchShapeModel : ScriptableObject {
    /// <summary>
    /// The explicit values give Unknown -1 and the six basic blocks 0 to 5, with the special blocks
    /// numbered after them.
    /// </summary>
    public enum Type {
        Unknown = -1,
        BasicBlock1 = 0,
        BasicBlock2 = 1,
        BasicBlock3 = 2,
        BasicBlock4 = 3,
        BasicBlock5 = 4,
        BasicBlock6 = 5,
        BlockNoBreak = 6,
        ObjectiveBlock = 7,
        SpawnerBlock = 8,
    }

    public enum PowerupType {
        None,

        RocketX,
        RocketY,
        RocketDouble,
        RocketTriple,

        Bomb,
        DoubleBomb,

        Spinner,
        SpinnerBomb,
        SpinnerRocket,
        DoubleSpinner
    }

    /// <summary>
    /// These are static fields rather than constants, so all assets share one value and it can be
    /// changed at run time.
    /// </summary>
    public static int TypeCountTap = 4;
    public static int TypeCountSwap = 6;

    /// <summary>
    /// In strict mode each powerup gets its own rank from 1 to 9, except RocketX and RocketY, which
    /// share 1. Otherwise they are grouped by family: rockets 1, bombs 2, spinners 3. For example,
    /// SpinnerBomb gives 7 when strict and 3 when not.
    /// </summary>
    public static int PowerupClass(PowerupType pup, bool strict=false){
        if (strict)
        {
            switch(pup){
            case PowerupType.RocketX:
            case PowerupType.RocketY:
                return 1;
            case PowerupType.RocketDouble:
                return 2;
            case PowerupType.RocketTriple:
                return 3;
            case PowerupType.Bomb:
                return 4;
            case PowerupType.DoubleBomb:
                return 5;
            case PowerupType.Spinner:
                return 6;
            case PowerupType.SpinnerBomb:
                return 7;
            case PowerupType.SpinnerRocket:
                return 8;
            case PowerupType.DoubleSpinner:
                return 9;
            }
        }
        else
        {
            switch(pup){
            case PowerupType.RocketX:
            case PowerupType.RocketY:
            case PowerupType.RocketDouble:
            case PowerupType.RocketTriple:
                return 1;
            case PowerupType.Bomb:
            case PowerupType.DoubleBomb:
                return 2;
            case PowerupType.Spinner:
            case PowerupType.SpinnerBomb:
            case PowerupType.SpinnerRocket:
            case PowerupType.DoubleSpinner:
                return 3;
            }            
        }
        // None, and any value that no case lists, falls through to 0 in both modes.
        return 0;
    }

    /// <summary>
    /// The five sprites sit side by side in one row inside the Art box, with the goal icon taking a
    /// fifth of the width.
    /// </summary>
    [BoxGroup("Art")]
    [HorizontalGroup("Art/All", 0.2f), HideLabel, Title("Goal Icon"), PreviewField(ObjectFieldAlignment.Center, Height = 60f)]
    public Sprite goalSprite;

    [HorizontalGroup("Art/All"), HideLabel, Title("Tile"), PreviewField(ObjectFieldAlignment.Center, Height = 60f)]
    public Sprite tileSprite;

    [HorizontalGroup("Art/All"), HideLabel, Title("Rocket"), PreviewField(ObjectFieldAlignment.Center, Height = 60f)]
    public Sprite decalSpriteRocket;

    [HorizontalGroup("Art/All"), HideLabel, Title("Bomb"), PreviewField(ObjectFieldAlignment.Center, Height = 60f)]
    public Sprite decalSpriteBomb;

    [HorizontalGroup("Art/All"), HideLabel, Title("Spin"), PreviewField(ObjectFieldAlignment.Center, Height = 60f)]
    public Sprite decalSpriteSpin;

    [BoxGroup("Info"), LabelWidth(100f)]
    public string title;

    [BoxGroup("Info"), LabelWidth(100f)]
    public Type type;

    [BoxGroup("Info"), LabelWidth(100f)]
    public PowerupType powerup;

    [BoxGroup("Info"), LabelWidth(100f)]
    public Color primaryColor;

    /// <summary>
    /// Each toggle row splits into thirds, so the flags are laid out three to a row.
    /// </summary>
    [BoxGroup("Info/Toggles"), HorizontalGroup("Info/Toggles/row1", 0.333f), LabelWidth(100f)] 
    public bool canMove = true;

    [HorizontalGroup("Info/Toggles/row1", 0.333f), LabelWidth(100f)]
    public bool canSelect = true;

    [HorizontalGroup("Info/Toggles/row1", 0.333f), LabelWidth(150f)]
    public bool canMerge = true;

    [HorizontalGroup("Info/Toggles/row2", 0.333f), LabelWidth(150f)]
    public bool hasSpinState = true;

    [HorizontalGroup("Info/Toggles/row2", 0.333f), LabelWidth(100f)]
    public bool canDamage;

    /// <summary>
    /// ShowIf only hides this field in the inspector while canDamage is false; the value is still
    /// serialized.
    /// </summary>
    [HorizontalGroup("Info/Toggles/row2", 0.333f), LabelWidth(100f), ShowIf("canDamage", true)]
    public int hitsToBreak;

    [HorizontalGroup("Info/Toggles/row3", 0.333f), LabelWidth(100f)]
    public bool popAtBottom=false;

    [HorizontalGroup("Info/Toggles/row3", 0.333f), LabelWidth(100f)]
    public bool willCreep=false;

    [HorizontalGroup("Info/Toggles/row3", 0.333f), LabelWidth(150f), ShowIf("canDamage", true)]
    public bool powerupDamageOnly;

    [HorizontalGroup("Info/Toggles/row4", 0.333f), LabelWidth(150f)]
    public bool blockGoalAnimation=false;

    [HorizontalGroup("Info/Toggles/row4", 0.333f), LabelWidth(150f)]
    public bool randomIdleAnim=true;

    [HorizontalGroup("Info/Toggles/row4", 0.333f), LabelWidth(150f)]
    public bool randomFlipX=false;

    [HorizontalGroup("Info/Toggles/row5", 0.333f), LabelWidth(150f)]
    public bool hasDecals;

    /// <summary>
    /// These point to other shape assets and may be left empty in the inspector.
    /// </summary>
    public MatchShapeModel spawnOnDamage;
    public MatchShapeModel swapOnDamage;

    /// <summary>
    /// Title adds a heading in the inspector; the fields after VFX appear under that heading.
    /// </summary>
    [Title("prefabs")] public GameObject tilePrefab;
    [Title("VFX")] public GameObject fxCollect;
    public GameObject fxDamage;
    public GameObject fxSpinning;
    public GameObject fxCollectSpinner;
    public GameObject fxCreeping;
    public GameObject fxCreeperSpawn;

    /// <summary>
    /// Each sprite in the array is drawn with a 60-pixel preview.
    /// </summary>
    [PreviewField(ObjectFieldAlignment.Center, Height = 60f)]
    public Sprite[] breakArt;
}
