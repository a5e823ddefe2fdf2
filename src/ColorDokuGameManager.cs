using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Mgl;
using TMPro;
using UnityEngine;
using UnityEngine.UI.Extensions;

/// <summary>
/// The ColorDoku game: from the level select it lays out the current level's tiles, shuffles the
/// ones that aren't fixed, and swaps two tiles the player selects one after the other. Once every
/// tile stands at its correct place the level is recorded as done and the game-over panel shows.
/// </summary>
public class ColorDokuGameManager : PlayController
{
    public static ColorDokuGameManager Instance;

    /// <summary>
    /// World size of one tile of the current level; TilePostion scales its tile and signs by it.
    /// </summary>
    [HideInInspector]
    public float scale = 1f;

    /// <summary>
    /// Time.timeSinceLevelLoad of the last interstitial or completed gift video.
    /// </summary>
    [HideInInspector]
    public float timeSinceLastInterAd;

    /// <summary>
    /// True until the level select has gone back to the page the player left last time, so the
    /// first page it shows meanwhile is not saved.
    /// </summary>
    [HideInInspector]
    public bool isFirstEnter = true;

    /// <summary>
    /// The tile standing at each place [x, y] of the board; x is the column, y the row.
    /// </summary>
    public TilePostion[,] actualTileGrids { get; private set; }

    [SerializeField] private GameObject tilePrefab;
    [SerializeField] private Transform board;
    // The board's width in world units, shared out among the columns (or rows, if more).
    [SerializeField] private float boardWidth = 4.8f;
    [SerializeField] private GameObject levelPanel;
    [SerializeField] private GameObject gamePanel;
    [SerializeField] private TextMeshProUGUI levelText;
    [SerializeField] private HorizontalScrollSnap horizontalScrollSnap;
    [SerializeField] private DokuGameOverController gameOverController;

    private List<TilePostion> tiles = new List<TilePostion>();
    private TilePostion selectedTile;
    private float levelStartTime;

    private void Awake()
    {
        Instance = this;
        LogModel.Instance.gametype = GameFinalData.LogGameDokuType;
        LogModel.Instance.gamemode = "all";
        LogModel.Instance.sceneName = GameFinalData.DokuSceneName;
        // The game-over panel stays hidden until a level is solved, so its own Awake, which sets
        // Instance, has not run when the first Show comes.
        DokuGameOverController.Instance = gameOverController;
    }

    void Start()
    {
        StartCoroutine(showRememberedPage());
    }

    IEnumerator showRememberedPage()
    {
        // SelectLevelPanel shows the first page within a frame of the button pool filling; the
        // page the player left last time follows it.
        while (!DokuBtnPool.Instance.FinishedInstantiateObject)
        {
            yield return null;
        }
        yield return null;
        yield return null;
        if (levelPanel.activeSelf)
        {
            horizontalScrollSnap.GoToScreen(PlayerPrefs.GetInt("playerCurrPage"));
        }
        isFirstEnter = false;
    }

    void Update()
    {
        // Taps on buttons, during a pause or after the level is solved don't reach the board.
        if (Input.GetMouseButtonDown(0) && !gameover && !pause && !ifPointOnSomeBtn())
        {
            Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit2D hit = Physics2D.Raycast(new Vector2(point.x, point.y), Vector2.zero);
            if (hit && hit.collider.GetComponent<TilePostion>())
            {
                OnTileClick(hit.collider.GetComponent<TilePostion>());
            }
        }
    }

    /// <summary>
    /// Starts ColorDokuApplicationModel's current level.
    /// </summary>
    public void StartLevel()
    {
        levelPanel.SetActive(false);
        gamePanel.SetActive(true);
        levelText.text = I18n.Instance.__(ColorDokuApplicationModel.CurrGroup.category + "{0}", string.Empty)
            + " - " + ColorDokuApplicationModel.Currlevel.levelId;
        clearTiles();
        gameover = false;
        pause = false;
        buildTiles(ColorDokuApplicationModel.Currlevel);
        levelStartTime = Time.timeSinceLevelLoad;
        LogController.GameIn();
    }

    /// <summary>
    /// Lays out a tile for each TileData: fixed ones at their correct place, the others on the
    /// places left, shuffled until at least one of them stands wrong.
    /// </summary>
    private void buildTiles(Level level)
    {
        int columns = 0;
        int rows = 0;
        foreach (TileData data in level.tiles)
        {
            columns = Mathf.Max(columns, (int)data.Pos.x + 1);
            rows = Mathf.Max(rows, (int)data.Pos.y + 1);
        }
        scale = boardWidth / Mathf.Max(columns, rows);
        actualTileGrids = new TilePostion[columns, rows];

        foreach (TileData data in level.tiles)
        {
            TilePostion tile = Instantiate(tilePrefab, board).GetComponent<TilePostion>();
            tile.GetComponent<SpriteRenderer>().color = data.ChangeColor[0];
            tile.correctX = (int)data.Pos.x;
            tile.correctY = (int)data.Pos.y;
            tile.posFixed = data.fix;
            tile.CheckSuccess += OnTileCheckSuccess;
            tiles.Add(tile);
        }

        List<TilePostion> movable = tiles.FindAll(t => !t.posFixed);
        List<TilePostion> places = new List<TilePostion>(movable);
        bool unchanged;
        do
        {
            Shuffle(places);
            unchanged = true;
            for (int i = 0; i < movable.Count; i++)
            {
                unchanged &= places[i] == movable[i];
            }
        } while (unchanged && movable.Count > 1);

        foreach (TilePostion tile in tiles)
        {
            TilePostion place = tile.posFixed ? tile : places[movable.IndexOf(tile)];
            tile.transform.position = tilePosition(place.correctX, place.correctY);
            setActualPlace(tile, place.correctX, place.correctY);
            if (tile.posFixed)
            {
                tile.Status = TileStatus.Locked;
            }
            else if (!tile.settled())
            {
                tile.Status = TileStatus.Normal;
            }
        }
    }

    private Vector3 tilePosition(int x, int y)
    {
        return board.position + new Vector3(x - (actualTileGrids.GetLength(0) - 1) / 2f, y - (actualTileGrids.GetLength(1) - 1) / 2f, 0) * scale;
    }

    private void setActualPlace(TilePostion tile, int x, int y)
    {
        actualTileGrids[x, y] = tile;
        // actualX first: writing actualY raises CheckSuccess.
        tile.actualX = x;
        tile.actualY = y;
    }

    /// <summary>
    /// The first tap selects a tile, a tap on another swaps the two, a second tap on the same one
    /// lets it go. Tiles fixed by the level or already at their place don't move.
    /// </summary>
    private void OnTileClick(TilePostion tile)
    {
        if (tile.posFixed || tile.settled())
        {
            return;
        }
        if (selectedTile == null)
        {
            selectedTile = tile;
            tile.Status = TileStatus.Selected;
        }
        else if (selectedTile == tile)
        {
            selectedTile = null;
            tile.Status = TileStatus.Normal;
        }
        else
        {
            TilePostion first = selectedTile;
            selectedTile = null;
            first.Status = TileStatus.Normal;
            int x = first.actualX;
            int y = first.actualY;
            moveTile(first, tile.actualX, tile.actualY);
            moveTile(tile, x, y);
        }
    }

    private void moveTile(TilePostion tile, int x, int y)
    {
        tile.transform.DOMove(tilePosition(x, y), 0.2f);
        setActualPlace(tile, x, y);
    }

    /// <summary>
    /// A tile that reaches its place is marked; when every tile stands at its place the level is
    /// done.
    /// </summary>
    private void OnTileCheckSuccess(object sender, EventArgs args)
    {
        TilePostion tile = (TilePostion)sender;
        if (!tile.posFixed && tile.settled())
        {
            tile.Status = TileStatus.Fixed;
        }
        if (!gameover && tiles.TrueForAll(t => t.settled()))
        {
            gameover = true;
            StartCoroutine(levelDone());
        }
    }

    IEnumerator levelDone()
    {
        recordLevelDone();
        // The last sign ends its flight (0.7 s) before the panel comes in.
        yield return new WaitForSeconds(1f);
        DokuGameOverController.Instance.Show();
    }

    private void recordLevelDone()
    {
        string category = ColorDokuApplicationModel.CurrGroup.category;
        int levelId = ColorDokuApplicationModel.Currlevel.levelId;
        ColorDokuApplicationModel.currLevelPlayTime = Time.timeSinceLevelLoad - levelStartTime;
        // The group's key counts its levels done, which is also the index of the first one still
        // locked; replaying an earlier level leaves it as it is.
        if (levelId > PlayerPrefs.GetInt(category))
        {
            PlayerPrefs.SetInt(category, levelId);
            PlayerPrefs.SetInt("dokuDoneLevels", PlayerPrefs.GetInt("dokuDoneLevels") + 1);
        }
        // Each solved level puts a star into the gift box, which is full at 45.
        PlayerPrefs.SetInt("dokuGiftStarsNum", PlayerPrefs.GetInt("dokuGiftStarsNum") + 1);
    }

    private void clearTiles()
    {
        foreach (TilePostion tile in tiles)
        {
            tile.CheckSuccess -= OnTileCheckSuccess;
            Destroy(tile.gameObject);
        }
        tiles.Clear();
        selectedTile = null;
    }

    /// <summary>
    /// After the last level of the last group there is no next one: back to the level select.
    /// </summary>
    public void NextLevel()
    {
        if (ColorDokuApplicationModel.nextLevel())
        {
            StartLevel();
        }
        else
        {
            ReturnLevelPanel();
        }
    }

    public void ReturnLevelPanel()
    {
        clearTiles();
        gamePanel.SetActive(false);
        levelPanel.SetActive(true);
        // The page shown is coloured again from the progress the level may have changed.
        SelectLevelPanel.Instance.refreshPage(horizontalScrollSnap.CurrentPage);
    }

    public void OnClickReturnLevelPanel()
    {
        MusicController.PlaySoundByName("button");
        PauseGame.SetActive(false);
        pause = false;
        ReturnLevelPanel();
    }

    public void OnPauseBtnClick()
    {
        if (!gameover && !pause)
        {
            MusicController.PlaySoundByName("button");
            LogController.GamePauseClick();
            PauseFun();
            PauseGame.SetActive(true);
            PauseGame.transform.GetChild(0).localScale = Vector3.zero;
            PauseGame.transform.GetChild(0).DOScale(1, 0.3f);
        }
    }

    public override void PauseFun()
    {
        pause = true;
    }

    public override void BackGameOption()
    {
        pause = false;
    }

    /// <summary>
    /// Shuffles the list in place, every order equally likely.
    /// </summary>
    public static void Shuffle<T>(List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T item = list[i];
            list[i] = list[j];
            list[j] = item;
        }
    }
}
