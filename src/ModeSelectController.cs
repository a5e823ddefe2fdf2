/*
 * Drives a mode-selection panel for one of three games, picked in the inspector through gametype.
 * On enable it slides the items panel in, shows the stored endless and challenge high scores, and
 * sets the log tags and the scene to open. A mode button records play time, bumps that game's play
 * counter and sets its current model. It then either shows an interstitial and loads the scene
 * once the ad closes, or slides the panel out and loads the scene at once. boolClick blocks
 * further presses once a start has begun.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ModeSelectController : MonoBehaviour
{
    [SerializeField] private GameObject EndLessScoreText;
    [SerializeField] private GameObject ChallengeScoreText;
    [SerializeField] private GameObject items;
    [SerializeField] private SelectGameType gametype;

    protected  string sinceName;

    /// <summary>
    /// These hold the log tags and target scene from OnEnable and the button handlers. playTime is
    /// the game's play counter after its increment and is passed to the ad check.
    /// </summary>
    private string game;
    private string gamemode;
    private string position;
    private string openScence;
    private int playTime;

    /// <summary>
    /// This is set whenever a slide-out starts and is cleared only in OnEnable, so each showing of
    /// the panel allows one start.
    /// </summary>
    private Boolean boolClick;

    public enum SelectGameType
    {
        LAPS = 1,
        CUBES = 2,
        RINGS = 3
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void OnDisable(){
    }

    public void OnEnable()
    {
        boolClick = false;
        sinceName = SceneManager.GetActiveScene().name;
        
        gamemode = "all";
        position = "mode_select";
        // A value outside the three cases leaves game and openScence as they were.
        if (gametype == SelectGameType.CUBES){
            game = GameFinalData.LogGameCubesType;
            openScence = GameFinalData.CubesSceneName;
        }else if(gametype == SelectGameType.LAPS){
            game = GameFinalData.LogGameLapsType;
            openScence = GameFinalData.LapsSceneName;
        }else if (gametype == SelectGameType.RINGS){
            game = GameFinalData.LogGameRingType;
            openScence = GameFinalData.RingsSceneName;
        }
        
        ItemsDoMoveIn();
        ChangeEndLessScoreText();
    }

    /// <summary>
    /// After the interstitial closes, this logs the close and removes both ad handlers so a later
    /// ad does not fire them. It then loads the game scene once the slide-out completes.
    /// </summary>
    public void InterAdClose(object sender, EventArgs args){

        StatisticsController.Instance.LogInterAdClose(game, gamemode, position);
        WWGMADManager.Instance.OnInterClose -= InterAdClose;
        WWGMADManager.Instance.OnInterClick -= InterAdClick;
        ItemMoveOutTween().OnComplete(()=>{
            SceneManager.LoadScene(openScence);
        });
    }

    /// <summary>
    /// Only the click handler is removed here; the close handler stays until the ad closes.
    /// </summary>
    public void InterAdClick(object sender, EventArgs args){

        StatisticsController.Instance.LogInterAdClick(game, gamemode, position);
        WWGMADManager.Instance.OnInterClick -= InterAdClick;
    }

    /// <summary>
    /// The target x is screenW plus half the panel width, for example screenW 1080 and width 800
    /// give x 1480, reached in 0.4 s. Callers attach OnComplete to the returned tween.
    /// </summary>
    public Tween ItemMoveOutTween(){
        boolClick = true;
        Vector3 toPos = items.transform.localPosition;
        Vector3 itemsMoveOut = new Vector3(ApplicationModel.screenW + items.GetComponent<RectTransform>().rect.width / 2, toPos.y, toPos.z);
        return items.transform.DOLocalMove(itemsMoveOut, 0.4f);
    }

    /// <summary>
    /// ShowInterAndLog decides from playTime and the game-time threshold whether an ad is shown.
    /// When it returns true, the scene load waits for InterAdClose.
    /// </summary>
    public void OpenGameScence(){
        boolClick = true;
        if(ApplicationModel.ShowInterAndLog(playTime, GameFinalData.showInterAdGameTime, game, gamemode, position, "main_inter")){
            WWGMADManager.Instance.OnInterClose += InterAdClose;
            WWGMADManager.Instance.OnInterClick += InterAdClick;
            WWGMADManager.Instance.ShowInter("main_inter");
        }else{
            ItemMoveOutTween().OnComplete(()=>{
                SceneManager.LoadScene(openScence);
            });
        }
    }

    public void ItemsDoMoveIn(){
        Vector3 toPos = items.transform.localPosition;
        // The panel starts one screen width to the left and moves to x 0 in 0.3 s, keeping y and
        // z.
        items.transform.localPosition = new Vector3(-ApplicationModel.screenW, toPos.y , toPos.z);
        items.transform.DOLocalMove(new Vector3(0, toPos.y , toPos.z), 0.3f);
    }

    /// <summary>
    /// Each game's challenge score has its own key: turns for Laps, rotate for Cubes, time for
    /// Rings. An unmatched gametype shows empty text.
    /// </summary>
    public void ChangeEndLessScoreText()
    {
        string endLessText = string.Empty;
        string challengeText = string.Empty;
        if (gametype == SelectGameType.LAPS)
        {
            endLessText += GameUtils.GetPreInt(LapsFinalData.EndLessHighScoreKey);
            challengeText += GameUtils.GetPreInt(LapsFinalData.NumBerOfTrunsHighScoreKey);
        }else if (gametype == SelectGameType.CUBES)
        {
            endLessText += GameUtils.GetPreInt(CubeFinalData.EndLessHighScoreKey);
            challengeText += GameUtils.GetPreInt(CubeFinalData.RotateHighScoreKey);
        }else if (gametype == SelectGameType.RINGS)
        {
            endLessText += GameUtils.GetPreInt(RingsFinalData.EndLessHighScoreKey);
            challengeText += GameUtils.GetPreInt(RingsFinalData.TimeHighScoreKey);
        }

        EndLessScoreText.GetComponent<TextMeshProUGUI>().text = endLessText;
        ChallengeScoreText.GetComponent<TextMeshProUGUI>().text = challengeText;
    }

    /// <summary>
    /// Each Change method adds the seconds since this scene loaded to the game's play-time total,
    /// with the int cast truncating so 12.7 s adds 12. It then bumps the play counter, keeps the
    /// count for the ad check, and records the last game and current model.
    /// </summary>
    public void LapsEndLessChange()
    {
        int ptime = (int)Time.timeSinceLevelLoad;
        ApplicationLapsModel.addPlayLapsTimeNotBackHome(ptime);

        ApplicationModel.LapsPlayTime += 1;
        playTime = ApplicationModel.LapsPlayTime;
        ApplicationModel.LastPlayGame = GameFinalData.LapsName;
        ApplicationLapsModel.CurrentModel = LapsFinalData.ModelEndlessName;
    }

    public void CubesEndLessChange()
    {
        int ptime = (int)Time.timeSinceLevelLoad;
        ApplicationCubesModel.addPlayCubesTimeNotBackHome(ptime);

        ApplicationModel.CubesPlayTime += 1;
        playTime = ApplicationModel.CubesPlayTime;
        ApplicationModel.LastPlayGame = GameFinalData.CubesName;
        ApplicationCubesModel.CurrentModel = CubeFinalData.ModelEndlessName;
    }

    public void RingsEndLessChange()
    {
        int ptime = (int)Time.timeSinceLevelLoad;
        ApplicationRingModel.addPlayRingsTimeNotBackHome(ptime);

        ApplicationModel.RingsPlayTime += 1;
        playTime = ApplicationModel.RingsPlayTime;
        ApplicationModel.LastPlayGame = GameFinalData.RingsName;
        ApplicationRingModel.CurrentModel = RingsFinalData.ModelEndlessName;
    }

    /// <summary>
    /// gamemode is set first so the ad log calls in OpenGameScence carry the endless tag.
    /// </summary>
    public void EndLessModelButtonClick()
    {
        if(boolClick){
            return;
        }
        gamemode = GameFinalData.LogEndLessMode;
        MusicController.PlaySoundByName("button");
        if (gametype == SelectGameType.LAPS)
            LapsEndLessChange();
        else if (gametype == SelectGameType.CUBES)
            CubesEndLessChange();
        else if (gametype == SelectGameType.RINGS)
            RingsEndLessChange();

        OpenGameScence();
        
    }

    /// <summary>
    /// Challenge means the turns model for Laps, the rotate model for Cubes and the time model for
    /// Rings.
    /// </summary>
    public void LapsChallengeChange()
    {
        int ptime = (int)Time.timeSinceLevelLoad;
        ApplicationLapsModel.addPlayLapsTimeNotBackHome(ptime);

        ApplicationModel.LapsPlayTime += 1;
        playTime = ApplicationModel.LapsPlayTime;
        ApplicationModel.LastPlayGame = GameFinalData.LapsName;
        ApplicationLapsModel.CurrentModel = LapsFinalData.ModelNumberOfTrunsName;
    
    }

    public void CubesChallengeChange()
    {
        int ptime = (int)Time.timeSinceLevelLoad;
        ApplicationCubesModel.addPlayCubesTimeNotBackHome(ptime);

        ApplicationModel.CubesPlayTime += 1;
        playTime = ApplicationModel.CubesPlayTime;
        ApplicationModel.LastPlayGame = GameFinalData.CubesName;
        ApplicationCubesModel.CurrentModel = CubeFinalData.ModelRotateName;
    }

    public void RingsChallengeChange()
    {
        int ptime = (int)Time.timeSinceLevelLoad;
        ApplicationRingModel.addPlayRingsTimeNotBackHome(ptime);

        ApplicationModel.RingsPlayTime += 1;
        playTime = ApplicationModel.RingsPlayTime;
        ApplicationRingModel.CurrentModel = RingsFinalData.ModelTimeName;
        ApplicationModel.LastPlayGame = GameFinalData.RingsName;
        
    }

    public void ChangleModelButtonClick()
    {
        if(boolClick){
            return;
        }

        MusicController.PlaySoundByName("button");
        gamemode = GameFinalData.LogChallengeMode;
        if (gametype == SelectGameType.CUBES)
            CubesChallengeChange();
        else if (gametype == SelectGameType.LAPS)
            LapsChallengeChange();
        else if (gametype == SelectGameType.RINGS)
            RingsChallengeChange();
        OpenGameScence();
    }

    /// <summary>
    /// The slide-out also sets boolClick, which OnEnable clears when the panel is shown again.
    /// </summary>
    public void CloseButtonClick()
    {
        ItemMoveOutTween().OnComplete(()=>{
            gameObject.SetActive(false);
        });  
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
