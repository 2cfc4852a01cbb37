/*
 * UI view built on GameTimerView that shows score deltas, bonus popups and move and time warnings.
 * Each score setter compares the new score with currentScore, starts collecting the delta and
 * spawns a pooled popup. It throttles start times so rapid calls are staggered, then animates with
 * coroutines that deactivate the popup at the end. warmup must run first: it pre-warms pooled
 * prefabs and sets this object as its own timer delegate. Both delta animations advance the shared
 * damageAngle, so successive popups fan out in different directions.
 */
using UnityEngine;
using UnityEngine.UI;
using Prime31;
using Sirenix.OdinInspector;

// ! In a prime world this would be derived from just a Timer (time) or CounterView (moves), but not much sense in separating now

public class MatchTimerView : GameTimerView, ITimerViewDelegate
{
   [FoldoutGroup("Refs")]
   public MatchAudioModel matchAudioModel;
   [FoldoutGroup("Refs")]
   public Transform fxParentCombo;
   [FoldoutGroup("Refs")]
   public Transform fxParentBonus;
   [FoldoutGroup("Refs")]
   public Animator animatorMoves;
   [FoldoutGroup("Refs")]
   public Animator animatorTime;

   [FoldoutGroup("Prefabs")]
   public GameObject boardLockedPrefab;
   [FoldoutGroup("Prefabs")]
   public GameObject scoreAddComboPrefab;

   [FoldoutGroup("Score Animation")]
   public float damageAngleRange = 30f;
   [FoldoutGroup("Score Animation")]
   public float damageAngleStep = 50f;
   [FoldoutGroup("Score Animation")]
   public float damageMoveDist = 50f;
   /// <summary>
   /// Current popup direction in degrees. After each popup it grows by damageAngleStep and wraps to
   /// -damageAngleRange once past +damageAngleRange. With 30 and 50, the angles used run 0, -30,
   /// 20, -30, 20 and so on.
   /// </summary>
   [FoldoutGroup("Score Animation")]
   public float damageAngle;
   [FoldoutGroup("Combo Animation")]
   public float scoreComboScaleMin = 1f;
   [FoldoutGroup("Combo Animation")]
   public float scoreComboScaleMax = 4f;
   [FoldoutGroup("Combo Animation")]
   public float scoreComboScaleTime = 1f;
   [FoldoutGroup("Combo Animation")]
   public Anims.Modes scoreComboScaleMode = Anims.Modes.Spring;
   [FoldoutGroup("Combo Animation")]
   public float scoreComboAnimTime = 1f;
   [FoldoutGroup("Combo Animation")]
   public float scoreComboFadeTime = 0.3f;
   /// <summary>
   /// Minimum spacing between bonus popup starts. It uses its own clock, lastObjectiveTime, so
   /// bonus popups never delay plain score popups.
   /// </summary>
   [FoldoutGroup("Animation")]
   public float minObjectiveTime = 0.0333f;
   float lastObjectiveTime;

   [FoldoutGroup("Prefabs")]
   public GameObject warnMovesPrefab;
   [FoldoutGroup("Warning Animation")]
   public float warnScaleMax = 0.75f;
   [FoldoutGroup("Warning Animation")]
   public float warnScaleTime = 0.9f;
   [FoldoutGroup("Warning Animation")]
   public Anims.Modes warnScaleMode = Anims.Modes.Spring;
   [FoldoutGroup("Warning Animation")]
   public float warnMoveTime = 0.9f;
   [FoldoutGroup("Warning Animation")]
   public float warnMoveFadeOutTime = 0.15f;
   [FoldoutGroup("Warning Animation")]
   public float warnMoveFadeOutDelay = 0.666f;
   [FoldoutGroup("Warning Animation")]
   public Anims.Modes warnMoveMode = Anims.Modes.EaseOut;
   /// <summary>
   /// Both warning offsets are added to the startPos passed to warnMoves.
   /// </summary>
   [FoldoutGroup("Warning Animation")]
   public Vector3 warnMoveOffsetStart = new Vector3(0f, -30f);
   [FoldoutGroup("Warning Animation")]
   public Vector3 warnMoveOffsetEnd = new Vector3(-50f, -150f);

   [FoldoutGroup("Prefabs")]
   public GameObject bonusPrefabAllGoalsComplete;
   [FoldoutGroup("Prefabs")]
   public GameObject bonusPrefabSubgoalComplete;
   [FoldoutGroup("Prefabs")]
   public GameObject bonusPrefabExtraMoves;
   [FoldoutGroup("Warning Animation"), Title("Objective Animations")]
   public float objectiveSideAngle = 30f;

   /// <summary>
   /// Chooses which bonus prefab setMatchScoreWithBonus spawns.
   /// </summary>
   public enum BonusType
   {
      SubgoalComplete,
      AllGoalsComplete,
      ExtraMoves
   }

   [FoldoutGroup("Warning Animation"), Title("Move Limit Warnings")]
   public string triggerWarnMoves;
   [FoldoutGroup("Warning Animation")]
   public string triggerWarnTime;

   /// <summary>
   /// Runs the base warmup, then pre-instantiates one move warning and the two goal bonus prefabs.
   /// Registering this as its own delegate must come after base setup.
   /// </summary>
   public override void warmup()
   {
      base.warmup();

      prefabPool.warmup(warnMovesPrefab, 1);
      prefabPool.warmup(bonusPrefabAllGoalsComplete, 1);
      prefabPool.warmup(bonusPrefabSubgoalComplete, 1);

      setDelegate(this);
   }

   /// <summary>
   /// Requests high frame rate and puts a pooled board-locked overlay on top of fxParentBonus.
   /// </summary>
   public void spawnBoardLocked(System.Action<Vector3> onDone = null)
   {
      DeviceMonitor.highFPS();
      GameObject fillGo = prefabPool.getInstance(boardLockedPrefab);
      Transform fillTf = fillGo.transform;
      fillTf.SetParent(fxParentBonus, false);
      fillTf.SetAsLastSibling();
   }

   /// <summary>
   /// Combo popups use their own prefab and parent. Scale and position are reset because a reused
   /// pooled instance keeps the values its last animation left.
   /// </summary>
   GameObject spawnScoreAdd(bool isCombo)
   {
      GameObject prefab;
      Transform parentTf;
      if (isCombo)
      {
         prefab = scoreAddComboPrefab;
         parentTf = fxParentCombo;
      }
      else
      {
         prefab = scoreAddPrefab;
         parentTf = fxParent;
      }

      GameObject go = prefabPool.getInstance(prefab);

      Transform tf = go.transform;
      tf.SetAsLastSibling();
      tf.SetParent(parentTf, false);
      tf.localScale = Vector3.one;
      tf.localPosition = Vector3.zero;

      return go;
   }

   /// <summary>
   /// Returns 0 and shows nothing when the score is unchanged within Epsilon. Otherwise it shows
   /// the rounded, comma-separated delta, "+" and the add colour for gains, the remove colour for
   /// losses, and returns the delta.
   /// </summary>
   public float setMatchScore(float newScore, Vector3 atPos, bool isCombo)
   {
      if (Mathf.Abs(currentScore - newScore) < Mathf.Epsilon)
      {
         return 0f;
      }

      float delta = newScore - currentScore;
      startCollecting(delta);

      string deltaSymbol;
      Color deltaColor;
      if (delta > 0f)
      {
         deltaSymbol = "+" + Formatter.commaSep(Mathf.RoundToInt(delta));
         deltaColor = colorScoreAdd;
      }
      else
      {
         deltaSymbol = Formatter.commaSep(Mathf.RoundToInt(delta));
         deltaColor = colorScoreRemove;
      }

      GameObject go = spawnScoreAdd(isCombo);
      Graphic graphic = setText(go, deltaSymbol);
      graphic.color = deltaColor;

      // check to throttle timing
      float delay = 0;
      float sinceLastTime = Time.timeSinceLevelLoad - lastEffectTime;
      lastEffectTime = Time.timeSinceLevelLoad;
      if (minEffectTime > sinceLastTime)
      {
         delay = minEffectTime - sinceLastTime;
         lastEffectTime += delay;
      }

      if (isCombo)
      {
         animateDeltaEffectCombo(go, graphic, delay, atPos);
      }
      else
      {
         animateDeltaEffectStaticSpring(go, graphic, delay, atPos);
      }

      // Updated last, so the next call measures its delta from this score.
      currentScore = newScore;
      return delta;
   }

   /// <summary>
   /// The offset uses sin for x and cos for y, so angle 0 moves straight up and positive angles
   /// lean right. The fade out waits scoreAnimTime - scoreFadeTime after the fade in ends. With 1
   /// and 0.3, the popup is fully visible from 0.3 to 1.0, gone at 1.3 after delay, then
   /// deactivated.
   /// </summary>
   protected override void animateDeltaEffectStaticSpring(GameObject go, Graphic graphic, float delay, Vector3 fromPos)
   {
      float curAngle = damageAngle * Mathf.Deg2Rad;
      damageAngle += damageAngleStep;
      if (damageAngle > damageAngleRange)
      {
         damageAngle = -damageAngleRange;
      }

      Vector3 unitVec = new Vector3(Mathf.Sin(curAngle), Mathf.Cos(curAngle), 0f) * damageMoveDist;
      Vector3 posA = fromPos;
      Vector3 posB = posA + unitVec;

      // easing mode
      Anims.Modes posMode = Anims.Modes.EaseOut;

      // stagger scale/move/fades
      StartCoroutine(Anims.scale(go.transform, scoreScaleMin, scoreScaleMax, scoreScaleTime, delay, scoreScaleMode));
      StartCoroutine(Anims.move(go.transform, posA, posB, scoreAnimTime, delay, posMode, null));

      StartCoroutine(Anims.fadeIn(graphic, scoreFadeTime, delay, Anims.Modes.EaseInOut, delegate
      {
         float delayOut = scoreAnimTime - scoreFadeTime;
         StartCoroutine(Anims.fadeOut(graphic, scoreFadeTime, delayOut, Anims.Modes.EaseIn, delegate
                {
                   go.SetActive(false);
                }));
      }));
   }

   /// <summary>
   /// Same as the plain popup, but uses the combo scale, move and fade settings, and advances the
   /// same shared damageAngle.
   /// </summary>
   protected void animateDeltaEffectCombo(GameObject go, Graphic graphic, float delay, Vector3 fromPos)
   {
      float curAngle = damageAngle * Mathf.Deg2Rad;
      damageAngle += damageAngleStep;
      if (damageAngle > damageAngleRange)
      {
         damageAngle = -damageAngleRange;
      }

      Vector3 unitVec = new Vector3(Mathf.Sin(curAngle), Mathf.Cos(curAngle), 0f) * damageMoveDist;
      Vector3 posA = fromPos;
      Vector3 posB = posA + unitVec;

      // easing mode
      Anims.Modes posMode = Anims.Modes.EaseOut;

      // stagger scale/move/fades
      StartCoroutine(Anims.scale(go.transform, scoreComboScaleMin, scoreComboScaleMax, scoreComboScaleTime, delay, scoreComboScaleMode));
      StartCoroutine(Anims.move(go.transform, posA, posB, scoreComboAnimTime, delay, posMode, null));

      StartCoroutine(Anims.fadeIn(graphic, scoreComboFadeTime, delay, Anims.Modes.EaseInOut, delegate
      {
         float delayOut = scoreComboAnimTime - scoreComboFadeTime;
         StartCoroutine(Anims.fadeOut(graphic, scoreComboFadeTime, delayOut, Anims.Modes.EaseIn, delegate
                {
                   go.SetActive(false);
                }));
      }));
   }

   /// <summary>
   /// Works on moves left (moveLimit - moves). With limit 20 and 15 moves used it gets 5. Sounds
   /// and a popup happen at 10, 5, 3, 2 and 1 left. Four left and every other count return
   /// silently. A limit of 0 or less disables warnings.
   /// </summary>
   public void warnMoves(int moves, int moveLimit, Vector3 startPos)
   {
      if (moveLimit <= 0)
      {
         return;
      }

      int warnMoveTarget = moveLimit - moves;
      switch (warnMoveTarget)
      {
      case 10:
         matchAudioModel.Play(matchAudioModel.warnMoves10);
         break;
      case 5:
         matchAudioModel.Play(matchAudioModel.warnMoves5);
         break;
      case 4:
         return;
      case 3:
         matchAudioModel.Play(matchAudioModel.warnMoves3);
         break;
      case 2:
         matchAudioModel.Play(matchAudioModel.warnMoves2);
         break;
      case 1:
         matchAudioModel.Play(matchAudioModel.warnMoves1);
         break;
      default:
         return;
      }

      GameObject go = prefabPool.getInstance(warnMovesPrefab);
      if (go != null)
      {
         DeviceMonitor.highFPS();
         // The animator is triggered only when one is assigned and the trigger name is not empty.
         if (animatorMoves != null && triggerWarnMoves != string.Empty)
         {
            animatorMoves.SetTrigger(triggerWarnMoves);
         }
         MatchMoveWarningView view = go.GetComponent<MatchMoveWarningView>();
         view.show(warnMoveTarget);

         Transform warnTf = go.transform;
         warnTf.SetParent(fxParentBonus, false);
         warnTf.localScale = Vector3.one;

         Vector3 posStart = startPos + warnMoveOffsetStart;
         Vector3 posEnd = startPos + warnMoveOffsetEnd;
         Tools.setAlpha(go, 1f);
         StartCoroutine(Anims.scale(warnTf, 0f, warnScaleMax, warnScaleTime, 0f, warnScaleMode));
         // When the move ends, the fade out and the 0.4s shrink both wait warnMoveFadeOutDelay.
         // The shorter fade finishes first, and the popup is deactivated only when the shrink
         // completes.
         StartCoroutine(Anims.move(warnTf, posStart, posEnd, warnMoveTime, 0f, warnMoveMode, delegate
         {
            DeviceMonitor.highFPS();
            StartCoroutine(Anims.fadeOut(go, warnMoveFadeOutTime, warnMoveFadeOutDelay, Anims.Modes.EaseInOut));

            float scaleTime = 0.4f;
            StartCoroutine(Anims.scale(warnTf, warnScaleMax, 0f, scaleTime, warnMoveFadeOutDelay, Anims.Modes.EaseOut, delegate
            {
               go.Deactivate();
            }));
         }));
      }
   }

   /// <summary>
   /// Uses the same unchanged-score check as setMatchScore but throttles on lastObjectiveTime. The
   /// delta is handed to MatchBonusView, which shows and animates the popup with the computed
   /// delay.
   /// </summary>
   public float setMatchScoreWithBonus(float newScore, BonusType bonusType, int dirIndex, Vector3 atPos)
   {
      if (Mathf.Abs(currentScore - newScore) < Mathf.Epsilon)
      {
         return 0f;
      }

      float delta = newScore - currentScore;
      startCollecting(delta);

      // check to throttle timing
      float delay = 0;
      float sinceLastTime = Time.timeSinceLevelLoad - lastObjectiveTime;
      lastObjectiveTime = Time.timeSinceLevelLoad;
      if (minObjectiveTime > sinceLastTime)
      {
         delay = minObjectiveTime - sinceLastTime;
         lastObjectiveTime += delay;
      }

      GameObject inst = null;
      switch (bonusType)
      {
      case BonusType.SubgoalComplete:
         inst = prefabPool.getInstance(bonusPrefabSubgoalComplete);
         break;
      case BonusType.AllGoalsComplete:
         inst = prefabPool.getInstance(bonusPrefabAllGoalsComplete);
         break;
      case BonusType.ExtraMoves:
         inst = prefabPool.getInstance(bonusPrefabExtraMoves);
         break;
      }

      if (inst != null)
      {
         Transform tf = inst.transform;

         tf.SetParent(fxParentBonus, false);
         tf.SetAsLastSibling();

         float angle = Mathf.Deg2Rad * objectiveSideAngle;
         Vector3 moveDir;
         // Index 0 and 2 tilt the downward path by objectiveSideAngle to the left or right. For 30
         // degrees, left is about (-0.5, -0.866). Any other index falls straight down.
         switch (dirIndex) // will depend on culture
         {
         case 0: // fly out left
            moveDir = new Vector3(-Mathf.Sin(angle), -Mathf.Cos(angle));
            break;
         case 2: // fly out right
            moveDir = new Vector3(Mathf.Sin(angle), -Mathf.Cos(angle));
            break;
         default:
            moveDir = Vector3.down;
            break;
         }

         MatchBonusView bonusView = inst.GetComponent<MatchBonusView>();
         bonusView.show(delta);
         bonusView.animate(atPos, moveDir, delay);
      }

      currentScore = newScore;
      return delta;
   }

   /// <summary>
   /// Under two minutes the time animator is triggered on every call, when it and its trigger name
   /// are set.
   /// </summary>
   public void warnTime(int mins, int secs)
   {
      if (mins >= 2)
      {
         return;
      }

      if (animatorTime != null && triggerWarnTime != string.Empty)
      {
         animatorTime.SetTrigger(triggerWarnTime);
      }
   }
}
