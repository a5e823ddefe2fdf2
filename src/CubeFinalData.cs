/*
 * Shared static settings for the block game: board origin and spacing, bomb chance and score, prop
 * star costs, and animation durations. It also holds mode names, preference keys and hex colour
 * strings. `CubeController` and `CubesHighScoreController` read these directly.
 */
using System.Collections.Generic;
using UnityEngine;

public class CubeFinalData : MonoBehaviour
{
  //游戏UI的0点位置
  public static float ZeroCubePosY = -3.745f;
  public static float ZeroCubePosX = -3.745f;
  //cube的宽度
  public static float CubeWidth = 1.34f;
  //cube之间的冗余
  public static float CubeDis = 0.16f;
  //bomb cube出现的概率
  public static float bombCubePercent = 2f;
  public static int bombCubeScore = 50;
  //闪电 磁铁两个道具的消耗
  public static int LightningPropFirstCostStarNum = 15;
  public static int MagnetPropFirstCostStarNum = 20;

  //各个动画的duration
  public static float cubeMergeAddNumDuration = 0.264f;
  /// <summary>
  /// Several durations are whole multiples of 0.033 s, the same step `GameOverCubeTween` uses:
  /// 0.165 is 5 steps, 0.264 is 8 and 0.33 is 10.
  /// </summary>
  public static float cubeMergeDuration = 0.3f;
  public static float cubePatchToZeroDuration = 0.2f;
  public static float cubeFallDuration = 0.33f;
  public static float cubeLinkDuration = 0.165f;
  public static Vector3 moveLearnFingerPos = new Vector3(0.2f, 0.15f, 0f);

  public static float cubeMergeAddScoreDuration = 0.3f;


  /// <summary>
  /// Mode names compared against `ApplicationCubesModel.CurrentModel` to choose which high-score
  /// key applies.
  /// </summary>
  public static string ModelEndlessName = "cubesEndLessModel";
  public static string ModelRotateName = "cubesRotateModel";
  /// <summary>
  /// Keys passed to `GameUtils.GetPreInt` and `GameUtils.SavePrefInt` for each mode's best score.
  /// </summary>
  public static string EndLessHighScoreKey = "cubesEndLessHighScore";
  public static string RotateHighScoreKey = "cubesRotateHighScore";

  public static string LearnLightningPropKey = "learnLightningProp";
  public static string LearnMagnetPropKey = "learnMagnetProp";

  /// <summary>
  /// Both colour lists hold four hex strings each.
  /// </summary>
  public static List<string> ColorStr = new List<string>{
    "#ff5460",
    "#fcc658",
    "#47abba",
    "#146095"
  };
  public static List<string> FontColorStr = new List<string>{
    "#6c0023",
    "#755800",
    "#003a43",
    "#ffffff"
  };




}
