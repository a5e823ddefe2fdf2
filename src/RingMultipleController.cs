using UnityEngine;
using TMPro;
using MoreMountains.NiceVibrations;
using DG.Tweening;

public class RingMultipleController : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }


    public void ChangeText(int multiple)
    {
        // A multiplier of 1 shows nothing; any other value shows "X" plus the number, e.g. 3 gives
        // "X3".
        if (multiple == 1)
        {
            GetComponent<TextMeshProUGUI>().text = string.Empty;
            return;
        }
        GetComponent<TextMeshProUGUI>().text = "X" + multiple; 
    }
}
