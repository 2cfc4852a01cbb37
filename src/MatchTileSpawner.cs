/*
 * Singleton component that builds match tiles, powerup visuals and effects from one shared
 * PrefabPool. Awake registers the instance and creates the pool under poolTransform. It then warms
 * the hint prefab, hands the prespawned scene tiles to the pool and builds ten seeded random
 * channels. resetRandomSeeds reseeds those channels from MultiplayerModel.Random, so spawnRandom
 * draws follow that generator. setShapeCount and setTileAdjust set activeShapeCount, which bounds
 * the type range of both random pickers. Each spawn method maps a type or powerup enum to a model
 * or prefab, takes a pooled instance and, for tiles, applies the model.
 */
using UnityEngine;
using System;
using Sirenix.OdinInspector;

public class MatchTileSpawner : MonoBehaviour
{
   /// <summary>
   /// Assigned in Awake; spawnRandom returns null while this is unset.
   /// </summary>
   public static MatchTileSpawner instance;

   [FoldoutGroup("Basic Shapes")]
   public MatchShapeModel[] shapesBase;
   [FoldoutGroup("Basic Shapes")]
   public GameObject[] baseTilePrefabs;

   [FoldoutGroup("Powerups")]
   public MatchShapeModel shapeCommonBomb;
   [FoldoutGroup("Powerups")]
   public MatchShapeModel shapeCommonRow;
   [FoldoutGroup("Powerups")]
   public MatchShapeModel shapeCommonCol;
   [FoldoutGroup("Powerups")]
   public MatchShapeModel shapeCommonSpinner;
   [FoldoutGroup("Powerups")]
   public MatchShapeModel[] shapeColoredSpinner;

   [FoldoutGroup("Prefabs")]
   public GameObject tileHintPrefab;
   [FoldoutGroup("Prefabs")]
   public GameObject overlayPrefab;

   // common powerups
   [FoldoutGroup("Prefabs")]
   public GameObject powerupPrefabRocketX;
   [FoldoutGroup("Prefabs")]
   public GameObject powerupPrefabRocketY;
   [FoldoutGroup("Prefabs")]
   public GameObject powerupPrefabRocketDouble;
   [FoldoutGroup("Prefabs")]
   public GameObject powerupPrefabRocketTriple;
   [FoldoutGroup("Prefabs")]
   public GameObject powerupPrefabBomb;
   [FoldoutGroup("Prefabs")]
   public GameObject powerupPrefabDoubleBomb;
   [FoldoutGroup("Prefabs")]
   public GameObject powerupPrefabSpin;
   [FoldoutGroup("Prefabs")]
   public GameObject powerupPrefabSpinRocket;
   [FoldoutGroup("Prefabs")]
   public GameObject powerupPrefabSpinBomb;
   [FoldoutGroup("Prefabs")]
   public GameObject powerupPrefabSpinSpin;
   [FoldoutGroup("Prefabs")]
   public GameObject fxRocket;
   [FoldoutGroup("Prefabs")]
   public GameObject fxRocketTriple;
   [FoldoutGroup("Prefabs")]
   public GameObject fxRocketBlank;

   [FoldoutGroup("Refs")]
   public MatchTile[] prespawnPool;
   [FoldoutGroup("Refs")]
   public Transform poolTransform;
   [FoldoutGroup("Refs")]
   public Transform fxParent;
   /// <summary>
   /// Both random pickers clamp this to MatchShapeModel.TypeCountSwap, so raising it past that
   /// value does not widen the range of spawned types.
   /// </summary>
   [FoldoutGroup("Refs")]
   public int activeShapeCount = MatchShapeModel.TypeCountSwap;
   /// <summary>
   /// Passed to every SeededRandomSequence constructor in Awake.
   /// </summary>
   int randomPoolSize = 20;
   /// <summary>
   /// Indexed by the channel argument of spawnRandom; Awake creates ten, so valid channels are 0 to
   /// 9.
   /// </summary>
   SeededRandomSequence[] randomChannels;

   /// <summary>
   /// Kept per style and added to that style's base count in setShapeCount, so switching style
   /// keeps each adjustment.
   /// </summary>
   int adjustSwapTileCount = 0;
   int adjustTapTileCount = 0;
   bool isSwapStyle = true;

   [FoldoutGroup("Refs")]
   public int poolSizeBase = 100;
   [FoldoutGroup("Refs")]
   public int poolSizeTileTypes = 10;

   PrefabPool prefabPool;

   void Awake()
   {
      instance = this;
      prefabPool = new PrefabPool(poolTransform);

      prefabPool.warmup(tileHintPrefab, 2);

      // Registers each prespawned tile's GameObject with the pool under its model's tilePrefab, so
      // getInstance on that prefab can hand these tiles out.
      for (int i = 0, iLen = prespawnPool.Length; i < iLen; i++)
      {
         prefabPool.gatherPrefab(prespawnPool[i].model.tilePrefab, prespawnPool[i].gameObject);
      }

      randomChannels = new SeededRandomSequence[10];
      for (int i = 0; i < randomChannels.Length; i++)
      {
         randomChannels[i] = new SeededRandomSequence(randomPoolSize);
      }
      randomTileIndex = 0;
   }

   /// <summary>
   /// Gives every channel a new seed taken in order from MultiplayerModel.Random. It also clears
   /// the flip toggle, so the next getRandomFlipX returns true.
   /// </summary>
   public void resetRandomSeeds()
   {
      for (int i = 0; i < randomChannels.Length; i++)
      {
         randomChannels[i].setSeed(MultiplayerModel.Random.ValueInt());
      }
      randomFlipX = false;
   }

   /// <summary>
   /// Stores both adjustments, then recomputes activeShapeCount for whichever style is current.
   /// </summary>
   public void setTileAdjust(int newSwap, int newTap)
   {
      adjustSwapTileCount = newSwap;
      adjustTapTileCount = newTap;
      setShapeCount(isSwapStyle);
   }

   /// <summary>
   /// For example, in swap style with adjustSwapTileCount of -1, activeShapeCount becomes
   /// TypeCountSwap - 1.
   /// </summary>
   public void setShapeCount(bool newSwapStyle)
   {
      isSwapStyle = newSwapStyle;
      if (isSwapStyle)
      {
         activeShapeCount = MatchShapeModel.TypeCountSwap + adjustSwapTileCount;
      }
      else
      {
         activeShapeCount = MatchShapeModel.TypeCountTap + adjustTapTileCount;
      }
   }

   int randomTileIndex = 0;
   public static bool randomFlipX = false;
   /// <summary>
   /// Flips a static toggle shared by every caller, so successive calls return true, false, true
   /// and so on.
   /// </summary>
   public static bool getRandomFlipX()
   {
      randomFlipX = !randomFlipX;
      return randomFlipX;
   }

   /// <summary>
   /// Hands out types round-robin rather than by chance. With len 5, successive calls return 0, 1,
   /// 2, 3, 4, 0, 1 and so on.
   /// </summary>
   public MatchShapeModel.Type getRandomType()
   {
      // * we spawn the types in order, just an easy pattern to remove clustering and random spawn bias
      int len = Mathf.Min(activeShapeCount, MatchShapeModel.TypeCountSwap);
      int type = randomTileIndex;

      randomTileIndex++;
      if (randomTileIndex >= len)
      {
         randomTileIndex = 0;
      }
      return (MatchShapeModel.Type)type;
   }

   /// <summary>
   /// Maps the channel's next value onto 0 to len-1 and redraws whenever it hits either blocked
   /// type, up to 1000 tries. It returns null when no instance exists or every try is blocked. The
   /// default -1 blocks nothing because type indices start at 0.
   /// </summary>
   public static MatchTile spawnRandom(int channel, int blockType1 = -1, int blockType2 = -1)
   {
      if (instance != null)
      {
         // calculate random based on current seed config for this board, slot
         int type;
         int len = Mathf.Min(instance.activeShapeCount, MatchShapeModel.TypeCountSwap);
         for (int i = 0; i < 1000; i++)
         {
            // For example, with len 5 and a draw of 0.47, Lerp gives 2.35 and the floor gives type
            // 2.
            type = Mathf.FloorToInt(Mathf.Lerp(0, len, instance.randomChannels[channel].next()));
            if (type != blockType1 && type != blockType2)
            {
               return instance.spawnShape(type, MatchShapeModel.PowerupType.None);
            }
         }
      }
      return null;
   }

   /// <summary>
   /// Index 0 gives the column rocket, 1 the bomb and 2 the spinner. Any other index gives null.
   /// </summary>
   public MatchShapeModel getPowerupClass(int classIndex)
   {
      switch (classIndex)
      {
      case 0:
         return shapeCommonCol;
      case 1:
         return shapeCommonBomb;
      case 2:
         return shapeCommonSpinner;
      default:
         return null;
      }
   }

   /// <summary>
   /// Only the four single powerup types have a model here. Combined types and None return null.
   /// </summary>
   public MatchShapeModel getPowerupModel(MatchShapeModel.PowerupType type)
   {
      switch (type)
      {
      case MatchShapeModel.PowerupType.Bomb:
         return shapeCommonBomb;
      case MatchShapeModel.PowerupType.Spinner:
         return shapeCommonSpinner;
      case MatchShapeModel.PowerupType.RocketX:
         return shapeCommonRow;
      case MatchShapeModel.PowerupType.RocketY:
         return shapeCommonCol;
      default:
         return null;
      }
   }

   /// <summary>
   /// isValidIndex guards the lookup, so an out-of-range index yields null instead of throwing.
   /// </summary>
   public MatchShapeModel getModel(int typeIndex)
   {
      if (!shapesBase.isValidIndex(typeIndex))
      {
         return null;
      }
      return shapesBase[typeIndex];
   }

   public MatchShapeModel getModel(MatchShapeModel.Type type)
   {
      int typeIndex = (int)type;
      if (!shapesBase.isValidIndex(typeIndex))
      {
         return null;
      }
      return shapesBase[typeIndex];
   }

   /// <summary>
   /// Takes a pooled instance of the model's tilePrefab, finds the MatchTile on it or its children
   /// and assigns the model.
   /// </summary>
   public MatchTile spawnShape(MatchShapeModel model)
   {
      MatchTile tile = prefabPool.getInstance(model.tilePrefab).GetComponentInChildren<MatchTile>();
      tile.setModel(model);
      return tile;
   }

   /// <summary>
   /// The powerup type picks the model. Every spinner variant uses the coloured spinner at
   /// typeIndex when the array is long enough, else the common spinner. None and unlisted types
   /// index shapesBase[typeIndex] directly, with no bounds check.
   /// </summary>
   public MatchTile spawnShape(int typeIndex, MatchShapeModel.PowerupType powerupType)
   {
      MatchShapeModel model;
      switch (powerupType)
      {
      case MatchShapeModel.PowerupType.RocketX:
         model = shapeCommonRow;
         break;
      case MatchShapeModel.PowerupType.RocketY:
         model = shapeCommonCol;
         break;
      case MatchShapeModel.PowerupType.Bomb:
         model = shapeCommonBomb;
         break;
      case MatchShapeModel.PowerupType.Spinner:
      case MatchShapeModel.PowerupType.SpinnerBomb:
      case MatchShapeModel.PowerupType.SpinnerRocket:
      case MatchShapeModel.PowerupType.DoubleSpinner:
         if (shapeColoredSpinner != null && shapeColoredSpinner.Length > 0 && shapeColoredSpinner.Length > typeIndex)
         {
            model = shapeColoredSpinner[typeIndex];
         }
         else
         {
            model = shapeCommonSpinner;
         }
         break;
      default:
         model = shapesBase[typeIndex];
         break;
      }
      MatchTile tile = prefabPool.getInstance(model.tilePrefab).GetComponentInChildren<MatchTile>();
      tile.setModel(model);
      return tile;
   }

   /// <summary>
   /// Parenting with worldPositionStays false keeps the prefab's local transform under fxParent.
   /// Moving it to last sibling draws it above earlier effects in UI order.
   /// </summary>
   public GameObject spawnEffect(GameObject prefab)
   {
      GameObject go = prefabPool.getInstance(prefab);
      Transform tf = go.transform;
      tf.SetParent(fxParent, false);
      tf.SetAsLastSibling();
      return go;
   }

   /// <summary>
   /// Each single and combined powerup type has its own prefab. Unlike spawnEffect, this keeps the
   /// sibling order that SetParent leaves.
   /// </summary>
   public GameObject spawnPowerup(MatchShapeModel.PowerupType powerupType)
   {
      GameObject go = null;
      switch (powerupType)
      {
      case MatchShapeModel.PowerupType.RocketX:
         go = prefabPool.getInstance(powerupPrefabRocketX);
         break;
      case MatchShapeModel.PowerupType.RocketY:
         go = prefabPool.getInstance(powerupPrefabRocketY);
         break;
      case MatchShapeModel.PowerupType.RocketDouble:
         go = prefabPool.getInstance(powerupPrefabRocketDouble);
         break;
      case MatchShapeModel.PowerupType.RocketTriple:
         go = prefabPool.getInstance(powerupPrefabRocketTriple);
         break;
      case MatchShapeModel.PowerupType.Bomb:
         go = prefabPool.getInstance(powerupPrefabBomb);
         break;
      case MatchShapeModel.PowerupType.DoubleBomb:
         go = prefabPool.getInstance(powerupPrefabDoubleBomb);
         break;
      case MatchShapeModel.PowerupType.Spinner:
         go = prefabPool.getInstance(powerupPrefabSpin);
         break;
      case MatchShapeModel.PowerupType.SpinnerRocket:
         go = prefabPool.getInstance(powerupPrefabSpinRocket);
         break;
      case MatchShapeModel.PowerupType.SpinnerBomb:
         go = prefabPool.getInstance(powerupPrefabSpinBomb);
         break;
      case MatchShapeModel.PowerupType.DoubleSpinner:
         go = prefabPool.getInstance(powerupPrefabSpinSpin);
         break;
      }
      go.transform.SetParent(fxParent, false);
      return go;
   }

   /// <summary>
   /// The three rocket helpers differ only in prefab, and each parents its instance under fxParent.
   /// </summary>
   public GameObject spawnRocket()
   {
      GameObject go = prefabPool.getInstance(fxRocket);
      go.transform.SetParent(fxParent, false);
      return go;
   }

   public GameObject spawnRocketTriple()
   {
      GameObject go = prefabPool.getInstance(fxRocketTriple);
      go.transform.SetParent(fxParent, false);
      return go;
   }

   public GameObject spawnRocketBlank()
   {
      GameObject go = prefabPool.getInstance(fxRocketBlank);
      go.transform.SetParent(fxParent, false);
      return go;
   }

   /// <summary>
   /// The hint and overlay instances are returned without a parent, so the caller must place them.
   /// </summary>
   public GameObject spawnTileHint()
   {
      return prefabPool.getInstance(tileHintPrefab);
   }

   public GameObject spawnGridOverlay()
   {
      return prefabPool.getInstance(overlayPrefab);
   }
}
