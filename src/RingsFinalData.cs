/*
 * Shared static settings for the ring game: colors, prop star prices, timer values, string keys,
 * mode names and pop-up texts. Nothing here is computed. Other classes read these public static
 * fields and can also assign them, for example the prop controllers, which pick their starting
 * prices from here.
 */
using UnityEngine;

public class RingsFinalData : MonoBehaviour
{
	/// <summary>
	/// Nine hex color strings. Index 0 and index 1 hold the same value, so either index gives the
	/// same color.
	/// </summary>
	public static string[] colors = new string[]
	{
		"#ffc925",
		"#ffc925",
		"#47ffec",
		"#ef8413",
		"#8447ff",
		"#00abe4",
		"#ff7acf",
		"#ff0033",
		"#66de41"
	};

	public static int InitRollBackStep = 3;

	/// <summary>
	/// This int and TimeModelBaceTimeSeconds both hold 36 but are separate fields, so editing one
	/// leaves the other unchanged.
	/// </summary>
	public static int ModelTimeTotalSec = 36;

	/// <summary>
	/// RollBackPropController uses this value as the first roll-back price in every mode. It never
	/// reads InitTimeBackStepPropCostStar.
	/// </summary>
	public static int InitEndlessBackStepPropCostStar = 5;

	public static int InitTimeBackStepPropCostStar = 5;

	/// <summary>
	/// SameColorPropController picks this price when the current model is ModelEndlessName, and
	/// InitTimeSameColorDesPropCostStar otherwise.
	/// </summary>
	public static int InitEndlessSameColorDesPropCostStar = 15;

	public static float SameColorDesPropChangeIntervalColorIntervalStep = 5f;

	public static int InitTimeSameColorDesPropCostStar = 10;

	public static int InitTimeFreezePropCostStar = 5;

	public static float TimeFreeZeTimeDownLoadSpeadTime = 0.5f;

	public static float TimeFreeZeDuration = 3f;

	public static int ResurrectDestoryBaseRingNum = 9;

	public static int AdVideoResurrectTime = 1;

	public static float TimeModelBaceTimeSeconds = 36f;

	public static int TimeModelScoreIntervalNum = 30;

	public static float TimeModelSpeadInterval = 0.01f;

	public static string TimeHighScoreKey = "ringTimeHighScore";

	public static string EndLessHighScoreKey = "ringEndLessHighScore";

	public static string CurrScoreKey = "ringCurrScore";

	public static string ModelEndlessName = "ringEndLessModel";

	public static string ModelTimeName = "timeModel";

	public static string RingModel = "ringModel";

	public static string learnSameColorPropKey = "learnSameColorProp";

	public static string learnRollBackPropKey = "learnRollBackProp";

	public static string learnTimeFreezePropKey = "learnTimeFreezeProp";

	public static string PopWindowConRemve2 = "x2 连击!";

	public static string PopWindowConRemve3 = "x3 连击!";

	public static string PopWindowConRemve4 = "x4 连击!";

	public static string PopWindowConRemve5 = "x5 连击!";

	public static string PopWindowConRemve6 = "x6 连击!";

	public static string PopWindowConRemve7 = "x7 连击!";

	public static string PopWindowConRemve8 = "太棒了!";

	public static string PopWindowSingleRemve = "很好!";

	public static string PopWindowMoreEightRemve = "非常好";

	/// <summary>
	/// Holds the same 9 as ResurrectDestoryBaseRingNum, but as an independent field.
	/// </summary>
	public static int ResurrentDestoryRingNum = 9;

	public static float ResurrectTimeBgRooBackPosPercentFullScreen = 0.6666667f;
}
