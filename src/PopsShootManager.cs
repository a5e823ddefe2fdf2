using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// ColorPops' shooter: the loaded ball and the next number, aiming from the pointer (press, drag,
/// release), the flight (bouncing off the side walls) and the hand-over to PopsGameManager when the
/// ball touches a ball of the grid or reaches the top. In the first-play lesson the shots are the
/// lesson's numbers and a finger points at the ball to aim for.
/// </summary>
public class PopsShootManager : MonoBehaviour
{
    public static PopsShootManager Instance;

    /// <summary>Set while a shot is resolving; no shot is taken meanwhile.</summary>
    public bool shootLock;

    public GameObject TutorFingerGo;

    [SerializeField] private Transform anchor;
    [SerializeField] private Transform shootPoint;
    [SerializeField] private TextMeshPro nextNumText;
    [SerializeField] private List<int> tutorNumbers;
    [SerializeField] private float speed = 20f;

    private readonly List<int> waitList = new List<int>();
    private GameObject currBall;
    private GameObject flyBall;
    private Vector3 direction;
    private bool aiming;
    private bool inTutor;

    // The ball's centre stays within the grid's outer columns (2.75 diameters from the anchor).
    private static readonly float WallX = PopsGameManager.BALL_DIAMETER * 2.75f;
    private static readonly float HitDistance = PopsGameManager.BALL_DIAMETER * 0.8f;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    private void Start()
    {
        inTutor = PopsGameManager.Instance.isFirstEnter;
        if (inTutor)
        {
            waitList.AddRange(tutorNumbers);
        }
        LoadBall();
        if (inTutor)
        {
            showTutorFinger();
        }
    }

    private int randomNumber()
    {
        int[] range = PopsApplicationModel.currLevel.DownRange;
        return 1 << range[Random.Range(0, range.Length)];
    }

    private void LoadBall()
    {
        while (waitList.Count < 2)
        {
            waitList.Add(randomNumber());
        }
        currBall = PopsObjectPool.Instance.GetPooledObject();
        PopsController pops = currBall.GetComponent<PopsController>();
        pops.SetBallType(BallType.Shoot);
        pops.setNum(waitList[0]);
        waitList.RemoveAt(0);
        currBall.transform.position = shootPoint.position;
        currBall.SetActive(true);
        nextNumText.text = waitList[0] + "";
    }

    private void Update()
    {
        if (flyBall != null)
        {
            Fly();
            return;
        }
        if (shootLock || currBall == null || PopsGameManager.Instance.gameover)
        {
            aiming = false;
            return;
        }
        if (Input.GetMouseButtonDown(0) && !PopsGameManager.Instance.ifPointOnSomeBtn())
        {
            aiming = true;
        }
        if (!aiming)
        {
            return;
        }
        Vector3 pointer = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector3 aim = pointer - shootPoint.position;
        aim.z = 0;
        // Only upward shots: a pointer level with or below the shooter aims just above the horizontal.
        aim.y = Mathf.Max(aim.y, Mathf.Abs(aim.x) * 0.1f + 0.01f);
        direction = aim.normalized;
        if (Input.GetMouseButtonUp(0))
        {
            aiming = false;
            shootLock = true;
            flyBall = currBall;
            currBall = null;
        }
    }

    private void Fly()
    {
        Vector3 pos = flyBall.transform.position + direction * speed * Time.deltaTime;
        float x = pos.x - anchor.position.x;
        if (Mathf.Abs(x) > WallX)
        {
            pos.x = anchor.position.x + Mathf.Sign(x) * WallX;
            direction.x = -direction.x;
        }
        flyBall.transform.position = pos;

        GameObject hit = null;
        foreach (PopsController pops in anchor.GetComponentsInChildren<PopsController>())
        {
            if (pops.ballType == BallType.Normal && Vector3.Distance(pops.transform.position, pos) < HitDistance)
            {
                hit = pops.gameObject;
                break;
            }
        }
        GameObject ball = flyBall;
        if (hit != null)
        {
            flyBall = null;
            LoadBall();
            PopsGameManager.Instance.InsertBall(ball, hit);
        }
        else if (pos.y >= anchor.position.y)
        {
            flyBall = null;
            LoadBall();
            PopsGameManager.Instance.insertFirstLine(ball);
        }
    }

    /// <summary>Points the lesson's finger at the lowest ball of the grid that holds the loaded number.</summary>
    private void showTutorFinger()
    {
        int num = currBall.GetComponent<PopsController>().getNumber();
        PopsController target = null;
        foreach (PopsController pops in anchor.GetComponentsInChildren<PopsController>())
        {
            if (pops.ballType == BallType.Normal && pops.getNumber() == num && (target == null || pops.transform.position.y < target.transform.position.y))
            {
                target = pops;
            }
        }
        if (target != null)
        {
            TutorFingerGo.transform.position = target.transform.position;
            TutorFingerGo.SetActive(true);
        }
    }

    /// <summary>The lesson's next step: the finger moves to the next shot's target.</summary>
    public void setStepOrder()
    {
        showTutorFinger();
    }

    /// <summary>A missed lesson shot: its number is loaded again.</summary>
    public void failedShootresetWaitList(int num)
    {
        PopsController pops = currBall.GetComponent<PopsController>();
        waitList.Insert(0, pops.getNumber());
        pops.setNum(num);
        nextNumText.text = waitList[0] + "";
    }

    public void OnFinishedTutor()
    {
        inTutor = false;
        TutorFingerGo.SetActive(false);
    }

    /// <summary>The bomb lesson: the finger points at the bomb button.</summary>
    public void setPropTutor(Transform bombButton)
    {
        TutorFingerGo.transform.position = bombButton.position;
        TutorFingerGo.SetActive(true);
    }

    public void onPropTutorFinished()
    {
        TutorFingerGo.SetActive(false);
    }

    public bool is2KBall()
    {
        return currBall != null && currBall.GetComponent<PopsController>().getNumber() >= 2048;
    }

    /// <summary>The bomb: the loaded ball becomes a 2048, which explodes with its neighbours where it lands.</summary>
    public void exchange2K()
    {
        if (currBall != null)
        {
            currBall.GetComponent<PopsController>().setNum(2048);
        }
    }
}
