/*
 * Keeps one scene-persistent set of shared logging state: whether the current level and the gift
 * can be clicked, where the player came from, and the game type, mode and scene name used when
 * logging. Awake makes the first copy the static Instance and gives it fresh AdResult, PropName,
 * AdPos, AdGameType and AdGamemode objects. SetGiftLevel and SetGameTypeMode read the global
 * application models and write onto Instance, so Awake must have run before either is called.
 */
using UnityEngine;
using SimpleJSON;

public class LogModel : MonoBehaviour
{
    
    /// <summary>
    /// Both setter methods write through this field, so calling them on any copy updates the first
    /// one.
    /// </summary>
    public static LogModel Instance;
    public bool giftClickable;
    public bool levelClickable; //当前关卡是否可点击
    public string originHome; //player origin，从哪个页面进入游戏页面
    public string storeOrigin; //store origin，从那个页面到store页面 
    //游戏模式
    public string gametype;
    public string gamemode;
    public string adPos; //当前播放页面
    public string sceneName;
    //点击广告
    public AdResult adResultStatus;
    public PropName propName;
    public AdPos adPosition;
    public AdGameType adGameType;
    public AdGamemode adGamemode;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            Instance.adResultStatus = new AdResult();
            Instance.propName = new PropName();
            Instance.adPosition = new AdPos();
            Instance.adGameType = new AdGameType();
            Instance.adGamemode = new AdGamemode();
        }
        // This runs for every copy, not only the one that became Instance.
        DontDestroyOnLoad(this);
        UnityMainThreadDispatcher.Instance();
    }

    /// <summary>
    /// The level is clickable only when the current grade's stored time equals the current grade
    /// play time, and the gift only while GetWFCntStr returns null. CurrentGrade must be a valid
    /// index into gradeList.
    /// </summary>
    public void SetGiftLevel(){
        Grade currentGrade = ApplicationModel.gradeList[ApplicationModel.CurrentGrade];
        if(currentGrade.time == ApplicationModel.CurrentGradePlayTime){
            Instance.levelClickable = true;
        }else{
            Instance.levelClickable = false;
        }
        
        if(ApplicationModel.GetWFCntStr() == null){
            Instance.giftClickable = true;
        }else{
            Instance.giftClickable = false;
        }
    }

    /// <summary>
    /// For the three game scenes, the mode is endless when that game's CurrentModel equals its
    /// endless name, and challenge for any other model. Home logs as type all, mode home. Any other
    /// scene leaves gametype and gamemode as the last call set them.
    /// </summary>
    public void SetGameTypeMode(string _sceneName){
        Instance.sceneName = _sceneName;
        if(Instance.sceneName == GameFinalData.CubesSceneName){
            Instance.gametype = GameFinalData.LogGameCubesType;
            if(ApplicationCubesModel.CurrentModel == CubeFinalData.ModelEndlessName){
                Instance.gamemode = GameFinalData.LogEndLessMode;
            }else{
                Instance.gamemode = GameFinalData.LogChallengeMode;
            }
        }else if(Instance.sceneName == GameFinalData.LapsSceneName){
            Instance.gametype = GameFinalData.LogGameLapsType;
            if(ApplicationLapsModel.CurrentModel == LapsFinalData.ModelEndlessName){
                Instance.gamemode = GameFinalData.LogEndLessMode;
            }else{
                Instance.gamemode = GameFinalData.LogChallengeMode;
            }
        }else if(Instance.sceneName == GameFinalData.RingsSceneName){
            Instance.gametype = GameFinalData.LogGameRingType;
            if(ApplicationRingModel.CurrentModel == RingsFinalData.ModelEndlessName){
                Instance.gamemode = GameFinalData.LogEndLessMode;
            }else{
                Instance.gamemode = GameFinalData.LogChallengeMode;
            }
        }else if(Instance.sceneName == GameFinalData.Color3MatchSceneName){
            
        }else if(Instance.sceneName == "Home"){
            Instance.gamemode = "home";
            Instance.gametype = "all";
        }
    }


}
