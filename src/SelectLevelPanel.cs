/*
 * Builds the level selection screen. It makes one scroll page for every 50-level slice of each
 * level group and fills each page lazily with pooled level buttons. Each button's color and
 * enabled state come from the unlock index saved in PlayerPrefs under the group's category. init
 * creates the empty pages and hooks PageChanged to the snap scroller's page event, and renderPage
 * waits for the button pool before opening page 0. PageChanged saves the page, syncs the tab
 * toggles and the title, then fills or recolors the shown page and fills the next one ahead of
 * time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Mgl;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.Events;
using Debug = UnityEngine.Debug;

public class SelectLevelPanel : MonoBehaviour
{
    /// <summary>
    /// Points at the most recently awakened panel. Awake destroys the older component before taking
    /// its place.
    /// </summary>
    private static SelectLevelPanel instance;

    [SerializeField] private GameObject levelBtnPref;

    [SerializeField] private GameObject pagePref;
    [SerializeField] private TMPro.TextMeshProUGUI curModelText;

    [SerializeField] private GameObject horizontalScroll;

    [SerializeField] private GameObject content;    //存放节点的画布

    [SerializeField] private int levelBtnsPerPage;  //每页关卡按钮数

    private int totalPage ; //总页数

    [SerializeField] private Toggle[] toggles;

    private List<GameObject> pages ;    //页节点列表

    private List<GameObject> levelBtns ;    //关卡按钮列表

    [SerializeField] private HorizontalScrollSnap horizontalScrollSnap;    //横向滚动条

    /// <summary>
    /// Keyed by group category. Every category that reaches the button code must be a key in both
    /// tables, or the dictionary indexer throws.
    /// </summary>
    private Dictionary<string, string> modelsColors_done;   //玩家已通关关卡的颜色
    private Dictionary<string, string> modelsColors_doing;  //玩家正在玩的关卡的颜色
    /// <summary>
    /// The single gray color used for locked levels in every category.
    /// </summary>
    private string modelsColors_willdo;  //玩家当前还未通关的关卡的颜色

    [SerializeField] private TextMeshProUGUI currStars;     //玩家当前星星

    [SerializeField] private GameObject levelpanelReward;   //页面回复时的星星展示

    [SerializeField] private GameObject starNumText;

    [SerializeField] private GameObject store;  //商城
    

    private List<GameObject> allLevelBtns = new List<GameObject>(); //玩家通过的关卡按钮列表
    /// <summary>
    /// Sets up the lists and color tables in the constructor, so they exist before Awake and Start
    /// run.
    /// </summary>
    public SelectLevelPanel()
    {
        pages = new List<GameObject>();
        levelBtns = new List<GameObject>();

        modelsColors_done = new Dictionary<string, string>();
        modelsColors_done.Add("simple 1","#fb5ca7");
        modelsColors_done.Add("simple 2","#f15050");
        modelsColors_done.Add("simple 3","#9b335b");
        modelsColors_done.Add("simple 4","#f15050");
        modelsColors_done.Add("simple 5","#f15050");
        modelsColors_done.Add("simple 6","#f15050");
        modelsColors_done.Add("medium 1","#f2c600");
        modelsColors_done.Add("medium 2","#ff843d");
        modelsColors_done.Add("medium 3","#8d3e3e");
        modelsColors_done.Add("medium 4","#00dbaa");
        modelsColors_done.Add("medium 5","#00dbaa");
        modelsColors_done.Add("medium 6","#00dbaa");
        modelsColors_done.Add("hard 1","#9ed717");
        modelsColors_done.Add("hard 2","#00b721");
        modelsColors_done.Add("hard 3","#8ed717");
        modelsColors_done.Add("hard 4","#8ed717");
        modelsColors_done.Add("master 1","#00dbaa");
        modelsColors_done.Add("master 2","#015da8");
        modelsColors_done.Add("master 3","#6912c3");
        modelsColors_done.Add("master 4","#6912c3");

        modelsColors_doing = new Dictionary<string, string>();
        modelsColors_doing.Add("simple 1", "#ff97c8");
        modelsColors_doing.Add("simple 2","#ff8d8d");
        modelsColors_doing.Add("simple 3","#d53a75");
        modelsColors_doing.Add("simple 4","#ff8d8d");
        modelsColors_doing.Add("simple 5","#ff8d8d");
        modelsColors_doing.Add("simple 6","#ff8d8d");
        modelsColors_doing.Add("medium 1","#ffe15c");
        modelsColors_doing.Add("medium 2","#ffa470");
        modelsColors_doing.Add("medium 3","#c55353");
        modelsColors_doing.Add("medium 4","#80d0ff");
        modelsColors_doing.Add("medium 5","#80d0ff");
        modelsColors_doing.Add("medium 6","#80d0ff");
        modelsColors_doing.Add("hard 1","#c9ff48");
        modelsColors_doing.Add("hard 2","#34ff59");
        modelsColors_doing.Add("hard 3","#c9ff48");
        modelsColors_doing.Add("hard 4","#c9ff48");
        modelsColors_doing.Add("master 1","#50d0ff");
        modelsColors_doing.Add("master 2","#0884e8");
        modelsColors_doing.Add("master 3","#a146ff");
        modelsColors_doing.Add("master 4","#a146ff");

        modelsColors_willdo = "#444655";
    }
    public static SelectLevelPanel Instance
    {
        get { return instance; }
    }
    void Awake()
    {
        if (instance)Destroy(instance);
        SelectLevelPanel.instance = this;
        foreach (var toggle in toggles)
        {
            toggle.isOn = false;
        }
        // Needs at least one toggle assigned in the inspector. Every other toggle is switched off
        // first.
        toggles[0].isOn = true;
    }

    void Start()
    {

        init();
    }

    public void OnEnable()
    {
        starNumText.GetComponent<TMPro.TextMeshProUGUI>().text = ApplicationModel.StarNum+"";
    }

    /// <summary>
    /// 生成按钮
    /// </summary>
    private void instantiatBtns(GameObject page,int currentPageIndex)
    {

        Group targetGroup = page.GetComponent<DokuPageController>().currentGroup;
        int startLevelIndex = page.GetComponent<DokuPageController>().currentPageLevelStartIndex;
        // The saved value is the index of the level currently being played. Levels below it are
        // cleared, and it reads 0 when no value is saved.
        int playerUnlockLevelIndex = PlayerPrefs.GetInt(targetGroup.category);
        Color beginLightColor = Color.black;
        // A page takes up to 50 levels from startLevelIndex, stopping at the end of the group's
        // level list.
        for (int i = startLevelIndex;i < Math.Min(startLevelIndex + 50, targetGroup.levels.Count);i++)
        {
            Level level = targetGroup.levels[i];
            GameObject btnPrefab = DokuBtnPool.Instance.GetPooledObject();
            var btn = btnPrefab.GetComponent<DokuBtnController>();
            
            bool enable = true;
            // Example with unlock index 3: levels 0 to 2 get the done color, level 3 gets the
            // doing color, and level 4 and above turn gray and disabled. In "simple 1" an index of
            // 0 still leaves level 0 playable.
            if (playerUnlockLevelIndex == 0 && targetGroup.category == "simple 1")//玩家还没玩过关卡
            {
                if (playerUnlockLevelIndex > i)//通关
                {
                    ColorUtility.TryParseHtmlString(modelsColors_done[targetGroup.category], out beginLightColor);
                }
                else if (i == playerUnlockLevelIndex)//当前关卡
                {
                    ColorUtility.TryParseHtmlString(modelsColors_doing[targetGroup.category], out beginLightColor);
                }
                else if (playerUnlockLevelIndex < i)//未通关
                {
                    ColorUtility.TryParseHtmlString(modelsColors_willdo, out beginLightColor);
                    enable = false;
                }
                // The label is the 1-based level number, so index 3 shows "4".
                btn.initBtn(targetGroup,targetGroup.levels[i], (i+1) + "", beginLightColor,enable);
            }
            else if (playerUnlockLevelIndex == 0 && targetGroup.category != "simple 1")  //玩家第一次进simple2/3...
            {
                // Any other category with a saved index of 0 has every level gray and disabled.
                ColorUtility.TryParseHtmlString(modelsColors_willdo, out beginLightColor);
                enable = false;
                btn.initBtn(targetGroup,targetGroup.levels[i], (i+1) + "", beginLightColor,enable);
            }
            else if (playerUnlockLevelIndex != 0)
            {
                if (playerUnlockLevelIndex > i)//通关
                {
                    ColorUtility.TryParseHtmlString(modelsColors_done[targetGroup.category], out beginLightColor);
                }
                else if (i == playerUnlockLevelIndex)//当前关卡
                {
                    ColorUtility.TryParseHtmlString(modelsColors_doing[targetGroup.category], out beginLightColor);
                }
                else if (playerUnlockLevelIndex < i)//未通关
                {
                    ColorUtility.TryParseHtmlString(modelsColors_willdo, out beginLightColor);
                    enable = false;
                }
                btn.initBtn(targetGroup,targetGroup.levels[i], (i+1) + "", beginLightColor,enable);
            }
            
            // Parenting to the page places the button in the page's layout, so a page's child
            // count equals its built buttons.
            btnPrefab.transform.SetParent(page.transform);
            btnPrefab.SetActive(true);
        }
    }
    
    public void PageChanged(int to)
    {
        // Indices past the last page are ignored.
        if(to > pages.Count - 1)
            return;
        // Remembers the page the player scrolled to, unless the game manager flags the first
        // entry.
        if (!ColorDokuGameManager.Instance.isFirstEnter)    
        {
            PlayerPrefs.SetInt("playerCurrPage",to);
        }
        setToggles(to);
        var targetPage = pages[to];
        Group targetGroup = pages[to].GetComponent<DokuPageController>().currentGroup;
        // The title is the localized text for the category key with "{0}" appended, filled with an
        // empty string.
        this.curModelText.text =
            I18n.Instance.__(targetGroup.category + "{0}", string.Empty);

        //已滚动过且已生成按钮
        //如果该页已经被生成，则修改其上关卡按钮颜色即可
        if (to <= pages.Count - 1)
        {
            // A page counts as built once it holds 50 children. Its buttons are then recolored in
            // place from the current unlock index, with the same rules used when they were built,
            // and no new buttons are taken from the pool.
            if (pages[to].transform.childCount == 50)
            {
                Group targetGroup1 = pages[to].GetComponent<DokuPageController>().currentGroup;
                int startLevelIndex = pages[to].GetComponent<DokuPageController>().currentPageLevelStartIndex;
                int playerUnlockLevelIndex = PlayerPrefs.GetInt(targetGroup1.category, 0);
                Color beginLightColor = Color.black;
                // Child k of the page belongs to level startLevelIndex + k. For example, on the
                // second page of a group, child 0 is level 50.
                for (int i = startLevelIndex; i < startLevelIndex + pages[to].transform.childCount; i++)
                {
                    DokuBtnController lcController =
                        pages[to].transform.GetChild(i - startLevelIndex).GetComponent<DokuBtnController>();
              
                    bool enable = true;
                    if (playerUnlockLevelIndex == 0 && targetGroup.category == "simple 1")//玩家还没玩过关卡
                    {
                        if (playerUnlockLevelIndex > i)//通关
                        {
                            ColorUtility.TryParseHtmlString(modelsColors_done[targetGroup.category], out beginLightColor);
                        }
                        else if (i == playerUnlockLevelIndex)//当前关卡
                        {
                            ColorUtility.TryParseHtmlString(modelsColors_doing[targetGroup.category], out beginLightColor);
                        }
                        else if (playerUnlockLevelIndex < i)//未通关
                        {
                            ColorUtility.TryParseHtmlString(modelsColors_willdo, out beginLightColor);
                            enable = false;
                        }
                        lcController.initBtn(targetGroup,targetGroup1.levels[i], (i+1) + "", beginLightColor,enable);
                    }
                    else if (playerUnlockLevelIndex == 0 && targetGroup.category != "simple 1")  //玩家第一次进simple2/3...
                    {
                        ColorUtility.TryParseHtmlString(modelsColors_willdo, out beginLightColor);
                        enable = false;
                        lcController.initBtn(targetGroup,targetGroup1.levels[i], (i+1) + "", beginLightColor,enable);
                    }
                    else if (playerUnlockLevelIndex != 0)
                    {
                        if (playerUnlockLevelIndex > i)//通关
                        {
                            ColorUtility.TryParseHtmlString(modelsColors_done[targetGroup.category], out beginLightColor);
                        }
                        else if (i == playerUnlockLevelIndex)//当前关卡
                        {
                            ColorUtility.TryParseHtmlString(modelsColors_doing[targetGroup.category], out beginLightColor);
                        }
                        else if (playerUnlockLevelIndex < i)//未通关
                        {
                            ColorUtility.TryParseHtmlString(modelsColors_willdo, out beginLightColor);
                            enable = false;
                        }
                        lcController.initBtn(targetGroup,targetGroup1.levels[i], (i+1) + "", beginLightColor,enable);
                    }
                
                }
                return;
            }
            // The page has not been built yet, so buttons are created for it now.
            instantiatBtns(pages[to],to);
        }

        // Page 0 does not fill page 1 ahead. That page gets filled when it is reached.
        if (to == 0)
        {
            return;
        }

        // When the next page already has all 50 buttons, nothing more is done.
        if (to + 1 < pages.Count && pages[to+1].transform.childCount == 50)
        {
            return;
        }
        // 滚动到下一页，在这个时候生成
        if (to + 1 < pages.Count)
        { 
            // Fills the following page ahead of time, so its buttons already exist when the snap
            // scroller moves to it.
            instantiatBtns(pages[to+1],to+1);
        }
    }


    /// <summary>
    /// 设置Panel中的标签中的toggle状态
    /// </summary>
    /// <param name="index"></param>
    private void setToggles(int index)
    {
        // Indices beyond the toggle array leave the toggles as they are.
        if (toggles.Length - 1 < index)
            return;
        for (int i = 0;i < toggles.Length;i++)
        {
            if (i != index)
                toggles[i].isOn = false;
            else
                toggles[i].isOn = true;
        }
    }

    /// <summary>
    /// 初始化设置，检测所有模式，规定总共关卡数（随后更改，分批读取），初始化ScrollView等等
    /// </summary>
    private void init()
    {
        // PageChanged is now called with the page index each time the snap scroller settles on a
        // page.
        horizontalScrollSnap.OnSelectionPageChangedEvent.AddListener(PageChanged);
        currStars.GetComponent<TMPro.TextMeshProUGUI>().text = ApplicationModel.StarNum+"";
        //调用数据管理器取的数据
        for (int i = 0; i < ColorDokuApplicationModel.groups.Count; i++)
        {
            // (Count - 1) / 50 + 1 is a ceiling division, for example 120 levels gives 119 / 50 +
            // 1 = 3 pages. Each pass overwrites totalPage.
            totalPage = (ColorDokuApplicationModel.groups[i].levels.Count - 1) / 50 + 1;
        }
        //每一个模式对应一个页面
        for (int i = 0; i < ColorDokuApplicationModel.groups.Count; i++)
        {
            //每50关一页
            for (int j = 0;j < (ColorDokuApplicationModel.groups[i].levels.Count - 1) / 50 + 1;j++)
            { 
                // One page per 50-level slice of the group. An empty group still gets one page,
                // since -1 / 50 truncates to 0.
                Group targetGroup = ColorDokuApplicationModel.groups[i];
                GameObject page = Instantiate(pagePref,content.transform);
                page.GetComponent<DokuPageController>().currentGroup = targetGroup;
                // Page j of a group starts at level j * 50, for example 0, 50 and 100.
                page.GetComponent<DokuPageController>().currentPageLevelStartIndex = j*50;
                // Pages are added group by group, so a page's index in this list matches its
                // position in the scroll content and the index PageChanged receives.
                pages.Add(page);
            }
        }
        StartCoroutine(renderPage());
    }

    protected IEnumerator renderPage()
    {
        // Waits a frame at a time until the pool reports its buttons are created, because
        // instantiatBtns draws from it.
        while (!DokuBtnPool.Instance.FinishedInstantiateObject)
        {
            yield return null;
        }
        
        PageChanged(0);
    }

    /// <summary>
    /// 返回主页
    /// </summary>
    public void OnClickReturnBtn()
    {
        Debug.Log("return colordom's main menu panel");
        
        MusicController.PlaySoundByName("doku_menuBack");
        // Logs the whole seconds spent in this scene, truncated by the int cast, before leaving.
        LogController.LogGameTypeDropOutTime((int)Time.timeSinceLevelLoad,GameFinalData.DokuSceneName);
        LoadSceneUtils.GetInstance().LoadAync("Home");
    }

    /// <summary>
    /// 刷新某一页的关卡按钮
    /// </summary>
    public void refreshPage(int pageIndex)
    {

        // Goes through PageChanged, so refreshing also saves the page, updates the toggles and the
        // title, and may fill the next page.
        PageChanged(pageIndex);


    }
}
