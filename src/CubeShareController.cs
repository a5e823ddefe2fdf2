/*
 * Fills a share label when enabled, turning `ApplicationModel.Score` into a fixed "beat X% of
 * users" bracket. The label comes from `Mgl.I18n.Instance.__`, which receives the score and that
 * percentage as its two format arguments.
 */
using UnityEngine;
using TMPro;

public class CubeShareController : MonoBehaviour
{
    [SerializeField] GameObject desp;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnEnable () {
        ChangeDesp ();
    }

    /// <summary>
    /// Score 0 gives 0. Otherwise the first bracket that fits applies: 350 gives 50 and 6000 gives
    /// 99. Any score of 200 or less, including negatives, gives 10.
    /// </summary>
    public int moreThanPercent () {
        int score = ApplicationModel.Score;
        if (score == 0) {
            return 0;
        }
        if (score <= 200) {
            return 10;
        } else if (score <= 300) {
            return 30;
        } else if (score <= 400) {
            return 50;
        } else if (score <= 500) {
            return 60;
        } else if (score <= 800) {
            return 80;
        } else if (score <= 2000) {
            return 90;
        } else if (score <= 5000) {
            return 98;
        } else {
            return 99;
        }
    }

    public void ChangeDesp () {
        string ori = Mgl.I18n.Instance.__ ("我得到了{0}分，超越了{1}%的用户", ApplicationModel.Score, moreThanPercent ());
        desp.GetComponent<TextMeshProUGUI> ().text = ori;
    }
}
