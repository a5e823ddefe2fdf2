using UnityEngine;
using TMPro;

public class ConMergeNumController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Shows "x1" on every enable, before any combo event arrives, and subscribes so later changes
    /// replace it.
    /// </summary>
    public void OnEnable () {
        ChangeText(1);
        ApplicationLapsModel.OnContinueMergeNumChange += ChangeText;
    }
    /// <summary>
    /// Unsubscribes so the static event never calls into a disabled or destroyed text.
    /// </summary>
    public void OnDisable () {
        ApplicationLapsModel.OnContinueMergeNumChange -= ChangeText;
    }

	public void ChangeText (int num) {
        this.GetComponent<TextMeshProUGUI> ().text = "x" + num;
	}
}
