/// <summary>
/// Eighteen ad position names filled in by the constructor. Nine values equal their field name; the
/// others differ, for example nativeGameOver is "game_over", interOverHome "game_over_return_home",
/// stage "stage_gift", dokuLevelPanel "level_panel", stageInter "stagepop" and storePop
/// "store_pop". Code matching a position against incoming strings must use these values, not the
/// field names. All fields are public, so they can be replaced after construction.
/// </summary>
public class AdPos
{
    public string revive;
    public string bonus_double;
    public string play_free_star;
    public string gift;
    public string store;
    public string sign;
    public string level;
    public string nativeGameOver;
    public string interOverReplay;
    public string interOverHome;
    public string stage;
    public string home;
    public string gameOverGift;
    public string dokuLevelPanel;
    public string interPauseReplay;
    public string storePop;
    public string stageInter;
    public string stageBoxPop;

    public AdPos()
    {
        revive = "revive";
        bonus_double = "bonus_double";
        play_free_star = "play_free_star";
        gift = "gift";
        store = "store";
        storePop = "store_pop";
        sign = "sign";
        level = "level";
        nativeGameOver = "game_over";
        interOverReplay = "game_over_replay";
        interPauseReplay = "pause_replay";
        interOverHome = "game_over_return_home";
        stage = "stage_gift";
        home = "home";
        gameOverGift = "game_over_gift";
        dokuLevelPanel = "level_panel";
        stageInter = "stagepop";
        stageBoxPop = "stageBoxPop";
    }

}
