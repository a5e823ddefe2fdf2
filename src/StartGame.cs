/*
 * Drives the start menu: a play page leads to a page of five mode buttons, which leads to a paged
 * grid of level buttons, and a level click loads the ColorDoku scene for that level.
 * setPanelByType is the one switch for what is visible and records curPanel, which the return
 * button reads to step back one panel. Level buttons come from a pool of 25 made in Start and are
 * relabelled and rebound on every page turn instead of being recreated. curModel, curmodelLevels,
 * curPageIndex and totallevelsBtnPage are set when a mode is opened and read by the arrow handlers
 * and the level click.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class StartGame : MonoBehaviour
{
    enum PanelType
    {
        None,
        PlayPanel,
        ModelPanel,
        LevelsPanel
    }
    [SerializeField]
    GameObject PlayPage, SelectModelPref, SelectModelPage, SelectLevelPref, SelectLevelPage, ReturnBtn, MenuBtn, SettingBtn, LeftArrowBtn, RightArrowBtn;
    /// <summary>
    /// Buttons per page. It must be positive because it divides in resetBtnsCntPerPage, and at most
    /// 25, the pool size, or the page loops index past the end of levelGOList.
    /// </summary>
    [SerializeField]
    int LevelBtnsCountPerPage;
    PanelType curPanel = PanelType.None;
    GameModel curModel = GameModel.None;
    int curPageIndex = 0;
    int totallevelsBtnPage;
    List<GameObject> modelGOList = new List<GameObject>();
    /// <summary>
    /// Pool of level buttons, filled once in prepareLevelGos and reused for every mode and page.
    /// </summary>
    List<GameObject> levelGOList = new List<GameObject>();
    /// <summary>
    /// Levels of the open mode in levelId order; a level button's 0-based index points into this
    /// list.
    /// </summary>
    List<Level> curmodelLevels = new List<Level>();
    private void Start()
    {
        setPanelByType(PanelType.PlayPanel);
        // The list is still empty here, so the page count computed next starts at 0 until a mode
        // is opened.
        prepareLevelGos();
        resetBtnsCntPerPage();
    }
    void prepareLevelGos()
    {
        for (int i = 0; i < 25; i++)
        {
            GameObject levelGO = Instantiate(SelectLevelPref, SelectLevelPage.transform);
            levelGO.SetActive(false);
            levelGOList.Add(levelGO);
        }
    }
    void resetBtnsCntPerPage()
    {
        // Ceiling division: 23 levels at 10 per page gives (23 + 9) / 10 = 3 pages, 20 levels
        // gives 2, and an empty list gives 0.
        totallevelsBtnPage = (curmodelLevels.Count + LevelBtnsCountPerPage - 1) / LevelBtnsCountPerPage;
    }
    List<Level> getLevelsByType(GameModel _model)
    {
        // A mode holds the levels of the ColorDoku groups whose category is named after it.
        curmodelLevels.Clear();
        foreach (Group group in ColorDokuApplicationModel.groups)
        {
            if (group.category.StartsWith(_model.ToString().ToLower())) curmodelLevels.AddRange(group.levels);
        }
        // Null entries sort first, then levels go by ascending levelId, so button position on the
        // pages follows levelId.
        curmodelLevels.Sort((x, y) => x == null || y == null ? (x == null ? (y == null ? 0 : -1) : 1) : x.levelId.CompareTo(y.levelId));
        return curmodelLevels;
    }
    void openSelectModelPage()
    {
        // The first open builds the five mode buttons; later opens reuse them and only bind their
        // clicks again.
        if (modelGOList.Count <= 0)
        {
            for (int i = 0; i < 5; i++)
            {
                GameObject curModelGo = Instantiate(SelectModelPref, SelectModelPage.transform);
                // The loop index is cast to GameModel, so button order follows the enum's numeric
                // values 0 to 4.
                setModelByType(curModelGo, (GameModel)i);
                modelGOList.Add(curModelGo);
            }
        }
        else
        {
            for (int j = 0; j < modelGOList.Count; j++)
            {
                setModelByType(modelGOList[j], (GameModel)j);
            }
        }
    }
    void setModelByType(GameObject _curModelGo, GameModel _curModel)
    {
        if (null == _curModelGo)
        {
            return;
        }
        // Every reopen sets the button again, so its earlier listener is removed first.
        _curModelGo.GetComponent<Button>().onClick.RemoveAllListeners();
        _curModelGo.GetComponent<Button>().onClick.AddListener(() =>
        {
            // The chosen mode is kept so the arrow handlers relabel pages for the same mode.
            curModel = _curModel;
            openLevelsPageByType(_curModel);
        });
        Text txt_curModelLavel = _curModelGo.GetComponentInChildren<Text>();
    }
    void openLevelsPageByType(GameModel _curBtnModel)
    {
        Debug.Log(string.Format("_curBtnModel is {0}", _curBtnModel));
        setPanelByType(PanelType.LevelsPanel);
        // Levels are collected before the page count is recomputed, because the count is derived
        // from them.
        getLevelsByType(_curBtnModel);
        resetBtnsCntPerPage();
        // Only the first page is filled here, so the arrows page on from it.
        curPageIndex = 0;
        for (int i = 0; i < LevelBtnsCountPerPage; i++)
        {
            levelGOList[i].SetActive(true);
            setLevelByType(levelGOList[i], _curBtnModel, i);
        }
    }
    void setLevelByType(GameObject _curBtnLevel, GameModel _curBtnModel, int _curLevel)
    {
        if (null == _curBtnLevel)
        {
            return;
        }
        _curBtnLevel.GetComponentInChildren<Text>().text = (_curLevel + 1).ToString();
        // Each button shrinks to 0.7 over 0.2 s and then grows back to 1 over 0.4 s, delayed by
        // its slot on the page: at 10 per page, index 13 is slot 3 and starts after 0.27 s.
        _curBtnLevel.transform.DOScale(0.7f, 0.2f).OnComplete(() =>
        {
            _curBtnLevel.transform.DOScale(1f, 0.4f);
        }).SetDelay((_curLevel % LevelBtnsCountPerPage) * 0.09f);
        // Pooled buttons are set again on each page, so a click loads only the level shown.
        _curBtnLevel.GetComponent<Button>().onClick.RemoveAllListeners();
        _curBtnLevel.GetComponent<Button>().onClick.AddListener(() =>
        {
            // _curLevel is the 0-based list index, so it is passed as a 1-based number and
            // loadSceneByLevel_Model subtracts 1 again.
            loadSceneByLevel_Model(_curLevel + 1, _curBtnModel);
        });
    }
    /// <summary>Starts the level in the ColorDoku scene: it is set before the scene loads and started once it has.</summary>
    void loadSceneByLevel_Model(int level, GameModel _curModel)
    {
        Level curLevel = curmodelLevels[level - 1];
        // The group is the one whose level list contains this level object; Find yields null if
        // none does.
        ColorDokuApplicationModel.SetCurrentLevelAndGroup(curLevel, ColorDokuApplicationModel.groups.Find(g => g.levels.Contains(curLevel)));
        // sceneLoaded fires for any scene load, so the static handler removes itself on its first
        // call; it is attached before LoadAync so it is in place when that load completes.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += startLevelOnLoad;
        LoadSceneUtils.GetInstance().LoadAync("ColorDoku");
    }
    static void startLevelOnLoad(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= startLevelOnLoad;
        ColorDokuGameManager.Instance.StartLevel();
    }
    public void OnClickPlayBtn()
    {
        setPanelByType(PanelType.ModelPanel);
        openSelectModelPage();
    }
    public void OnClickLeftArrow()
    {
        // Guards against a page index beyond the computed page count before any buttons are
        // relabelled.
        if (curPageIndex > totallevelsBtnPage)
        {
            Debug.LogError(string.Format("the current page {0} is error,", curPageIndex));
            return;
        }
        if (levelGOList.Count <= 0)
        {
            Debug.Log("the levelGOList should not be empty");
            return;
        }
        // Moves back only while the index stays at or above 0, so page 0 is the first page.
        if ((curPageIndex - 1) >= 0)
        {
            curPageIndex--;
            for (int i = 0; i < LevelBtnsCountPerPage; i++)
            {
                setLevelByType(levelGOList[i], curModel, curPageIndex * LevelBtnsCountPerPage + i);
            }
        }
        else
        {
            Debug.Log(string.Format("You have turned the first page, the current page is :{0}", curPageIndex));
        }
    }
    public void OnClickRightArrow()
    {
        // Moves on only while the next index is below the page count: with 3 pages, indexes 0 to 2
        // are reachable and a click on page 2 just logs.
        if ((curPageIndex + 1) < totallevelsBtnPage)
        {
            curPageIndex++;
            if (levelGOList.Count <= 0)
            {
                Debug.LogError("the levelGOList should not be empty");
                return;
            }
            for (int i = 0; i < LevelBtnsCountPerPage; i++)
            {
                setLevelByType(levelGOList[i], curModel, curPageIndex * LevelBtnsCountPerPage + i);
            }
        }
        else
        {
            Debug.Log(string.Format("You have turned the last page, the current page is :{0}", curPageIndex));
        }
    }
    public void OnClickStoreBtn()
    {
    }
    public void OnClickSettingBtn()
    {
    }
    public void OnClickReturnBtn()
    {
        switch (curPanel)
        {
            case PanelType.None:
                break;
            case PanelType.PlayPanel:
                break;
            case PanelType.ModelPanel:
                disActiveAllPanel();
                setPanelByType(PanelType.PlayPanel);
                break;
            case PanelType.LevelsPanel:
                disActiveAllPanel();
                // All pooled buttons are hidden so that nothing from this mode shows until
                // openLevelsPageByType activates the first page of the next one.
                for (int i = 0; i < levelGOList.Count; i++)
                {
                    levelGOList[i].SetActive(false);
                }
                setPanelByType(PanelType.ModelPanel);
                break;
            default:
                Debug.LogError(string.Format("current panel type {0} is error, can not return previous panel: ", curPanel));
                break;
        }
    }
    void setPanelByType(PanelType _panelType)
    {
        disActiveAllPanel();
        switch (_panelType)
        {
            // None leaves every page hidden and keeps the previous curPanel.
            case PanelType.None:
                Debug.LogError(string.Format("the panel type {0} means nothing", _panelType));
                break;
            case PanelType.PlayPanel:
                curPanel = _panelType;
                PlayPage.SetActive(true);
                break;
            case PanelType.ModelPanel:
                curPanel = _panelType;
                ReturnBtn.SetActive(true);
                SelectModelPage.SetActive(true);
                break;
            case PanelType.LevelsPanel:
                curPanel = _panelType;
                SelectLevelPage.SetActive(true);
                LeftArrowBtn.SetActive(true);
                ReturnBtn.SetActive(true);
                RightArrowBtn.SetActive(true);
                break;
            default:
                Debug.LogError(string.Format("the panel type {0} is not exist, please check carefully!", _panelType));
                break;
        }
    }
    /// <summary>
    /// Hides every page and navigation button; setPanelByType then turns back on only those
    /// belonging to the target panel.
    /// </summary>
    void disActiveAllPanel()
    {
        PlayPage.SetActive(false);
        MenuBtn.SetActive(false);
        ReturnBtn.SetActive(false);
        SelectModelPage.SetActive(false);
        SelectLevelPage.SetActive(false);
        LeftArrowBtn.SetActive(false);
        RightArrowBtn.SetActive(false);
    }
}
