/*
 * Shows a localized share line built from ApplicationModel.Score and a percentage picked by score
 * band. It is refreshed every time the object is enabled.
 */
using TMPro;
using UnityEngine;

public class LoopsShareShareController : MonoBehaviour
{
    [SerializeField]
    private GameObject desp;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnEnable()
    {
        ChangeDesp();
    }

    /// <summary>
    /// The first matching band wins, so the result is: 0 for a score of 0, 5 for 100 or below
    /// (negatives included), 10 for 101 to 400, 50 for 401 to 2000, and 99 above that; for example,
    /// 1500 gives 50.
    /// </summary>
    public int moreThanPercent()
    {
        int score = ApplicationModel.Score;

        if (score == 0)
        {
            return 0;
        }

        if (score <= 100)
        {
            return 5;
        }
        
        if (score <= 400)
        {
            return 10;
        }
        
        if (score <= 200)
        {
            return 15;
        }
        
        if (score <= 300)
        {
            return 30;
        }
        
        if (score <= 400)
        {
            return 50;
        }
        
        if (score <= 2000)
        {
            return 50;
        }
        
        if (score <= 600)
        {
            return 80;
        }
        
        if (score <= 800)
        {
            return 85;
        }
        
        if (score <= 1000)
        {
            return 90;
        }
        
        if (score <= 1250)
        {
            return 98;
        }
        
        return 99;
    }

    public void ChangeDesp()
    {
        // Placeholder {0} receives the score and {1} the percentage.
        string text = Mgl.I18n.Instance.__("我得到了{0}分，超越了{1}%的用户", ApplicationModel.Score, moreThanPercent());
        desp.GetComponent<TextMeshProUGUI>().text = text;
    }
}
