using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class HomeStarNumController : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        ChangeStarNumText(0);
    }
    public void OnEnable()
    {
        ChangeStarNumText(0);
    }

    public void OnDisable()
    {
    }


    /// <summary>
    /// The argument is ignored. The text always shows the current ApplicationModel.StarNum.
    /// </summary>
    public void ChangeStarNumText(int to)
    {
        this.gameObject.GetComponent<TextMeshProUGUI>().text = string.Empty + ApplicationModel.StarNum;
    }
    // Update is called once per frame
    void Update()
    {

    }
}
