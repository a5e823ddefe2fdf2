/*
 * Tracks progress through a list of stage entries. Steps accumulate toward the current entry's
 * passStep. Once that is reached, ChangeStage advances stage and index and loads the next entry's
 * thresholds, reusing the last entry for every stage beyond the list. The current stage number is
 * copied to ApplicationModel.Stage.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameStageModel
{

    [SerializeField]private ApplicationModel.GameType gametype = ApplicationModel.GameType.Classic;

    public int stage;//第几步没有固定的模式 每次增加几步
    public int passStep;
    public int currentStep;//步骤步骤    
    public float stepPercent = 0;
    public int index;//下标
    public int stageMappStepCount;//计算共有多少步
    public float interAdPercent = 0;//广告展示几率


    public List<StageMappStep> stageMappStepList;
    /// <summary>
    /// The list must hold at least one entry, because index 0 supplies the starting values.
    /// </summary>
    public GameStageModel(List<StageMappStep> stageMappStepList)
    {
        this.stageMappStepList = stageMappStepList;
        stage = stageMappStepList[0].stage;
        passStep = stageMappStepList[0].passStep;
        interAdPercent = stageMappStepList[0].interAdPercent;
        currentStep = 0;
        index = 0;
        stageMappStepCount = stageMappStepList.Count;
        stepPercent = 0;
        ApplicationModel.Stage = 1;
    }

    public bool PassStage()
    {
        if (currentStep >= passStep)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 增加当前步骤
    /// </summary>
    public void AddCurrentStep(int step)
    {
        // The percent is clamped to 1. For example, with passStep 10, 4 steps give 0.4 and 12 give
        // 1. ChangeStage resets the count to 0, so steps beyond passStep are not carried over.
        currentStep += step;
        if (currentStep < passStep)
        {
            stepPercent = (float)currentStep / (passStep * 1f);
        }
        else
        {
            stepPercent = 1;
        }
    }

    public void ChangeStage()
    {
        if (currentStep < passStep)
        {
            return;
        }
        stage++;
        ApplicationModel.Stage = stage;
        index++;
        currentStep = 0;
        stepPercent = 0;
        // With 3 entries, index 1 reads entry 1, while index 2 and every later index read entry 2,
        // so the final entry repeats indefinitely.
        if (index < stageMappStepCount - 1)
        {
            passStep = stageMappStepList[index].passStep;
            interAdPercent = stageMappStepList[index].interAdPercent;
        }
        else
        {
            passStep = stageMappStepList[stageMappStepCount - 1].passStep;
            interAdPercent = stageMappStepList[stageMappStepCount - 1].interAdPercent;
        }
    }
}
