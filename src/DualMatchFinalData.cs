/*
 * String constants naming stored dual match values: the high score, first entry and two
 * tutorial-finished flags.
 */
using UnityEngine;


public class DualMatchFinalData {
    //dual match 游戏关卡分数
    public static readonly string DualHighScore = "DualHighScore";
    public static readonly string DualFirstEnter = "PopsFirstEnter";
    public static readonly string DualPropTutorFinished = "DualPropTutorFinished";
    public static readonly string DualGameTutorFinished = "DualGameTutorFinished";
}
