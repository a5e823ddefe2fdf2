/*
 * Holds the Laps tuning values, colour tables and preference keys as public static fields, so
 * other scripts read them as LapsFinalData members without an instance. Because each field is
 * static and writable, a change made at runtime is seen by every reader. The mode-name strings are
 * compared with ApplicationLapsModel.CurrentModel to pick a game mode, and the high-score keys
 * name the stored integers that LapsHighScoreController reads and writes.
 */
using System.Collections.Generic;
using UnityEngine;

public class LapsFinalData : MonoBehaviour
{
    public class LapFontSize
    {
        protected int LessHundred;
        protected int LessThousand;
        protected int LessTenThousand;
        /// <summary>
        /// Copies the three sizes in argument order; lapFontSize below passes 73, 58 and 47, so
        /// LessHundred is 73, LessThousand 58 and LessTenThousand 47.
        /// </summary>
        public LapFontSize(int LessHundred,int LessThousand,int LessTenThousand)
        {
            this.LessHundred = LessHundred;
            this.LessThousand = LessThousand;
            this.LessTenThousand = LessTenThousand;
        }
        /// <summary>
        /// Leaves all three sizes at the int default of zero.
        /// </summary>
        public LapFontSize()
        {
         
        }
    }
    static public List<string> MultipleColors = new List<string>(){	// -- 圆颜色
        "#aaaaa",
        "#ffa200",
        "#e31759",
        "#9ae100",
        "#08d7cb",
        "#4aa3ff",
        "#8447ff",
        "#2551a1"
    };
    static public List<string> lapColors = new List<string>(){	// -- 圆颜色
        "#aaaaa",
        "#fffbea",
        "#e82564",
        "#ffc10c",
        "#8f57ff",
        "#00d4c8",
        "#60b4ff",
        "#ff9b2f",
        "#fe5189",
        "#fe881d",
        "#11fe9e",
        "#06b8f5",
        "#fd5962"
    };
    static public LapFontSize lapFontSize = new LapFontSize(73,58,47);
    static public int soltBaseNum = 6; // 圆槽数量 
    static public int RunningLapRotateSpeed = 150 ; // -- 泡泡转动x度
    static public int backSpawnLoRotateSpeed = 300;// -- 背景转动v度
    static public int NumberOfTrunsInitNum = 20;// -- n回合 模式 n的值
    static public int BombPropFirstCostStarNum = 10;// --炸弹道具购买星星
    static public int BombPropType = -1;// --炸弹道具类型  --1 ：点爆  2：炸弹
    static public float InitProgressBarScaleToZeroTime = 6f; // --进度条完成置为频率 默认6s
    static public float backSpawnRotateRotationAngle = 120f;// --背景渐变值
    static public float backSpawnRotateRotateAroundTime = 20f;// --背景渐变频率 20s
    /// <summary>
    /// Preference key for the endless-mode best score; LapsHighScoreController compares each new
    /// score against the value stored under it.
    /// </summary>
    static public string EndLessHighScoreKey = "lapEndLessHighScore";
    static public string CurrScoreKey = "lapCurrScore";
    /// <summary>
    /// Mode names, not keys. LapsHighScoreController reads the turns-mode score for any current
    /// model other than ModelEndlessName, but saves a score only when the current model exactly
    /// matches one of these two names.
    /// </summary>
    static public string ModelEndlessName = "lapEndLessModel";
    static public string ModelNumberOfTrunsName = "lapNumberOfTrunsModel";
    /// <summary>
    /// Preference key for the turns-mode best score, handled the same way as EndLessHighScoreKey.
    /// </summary>
    static public string NumBerOfTrunsHighScoreKey = "lapNumberOfTrunsHighScore";
    static public int ResurrectionAddCircleNum = 12;// -- 复活时泡泡添加数
    static public float ResurrectionDetroyLapTotalTime = 1f;// -- 复活销毁泡泡总时长
    static public int SingleLaunchBallAddCirCleNum = 2;   //--单次泡泡添加数
    static public string learnbombPropKey = "learnbombProp";
}
