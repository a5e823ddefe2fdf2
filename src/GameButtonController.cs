/*
 * Shows this button's last-played label only when its gameName equals
 * ApplicationModel.LastPlayGame, rechecked on every enable.
 */
using UnityEngine;

public class GameButtonController : MonoBehaviour
{
    [SerializeField] GameObject lapstPlayLabel;
    [SerializeField] string gameName;

    private void Start()
    {
    }

    public void OnEnable()
    {
        LastPlageGameChange(ApplicationModel.LastPlayGame);
    }

    /// <summary>
    /// The string comparison is exact and case-sensitive.
    /// </summary>
    public void LastPlageGameChange(string name)
    {
        if(gameName == name)
        {
            lapstPlayLabel.SetActive(true);
        }
        else
        {
            lapstPlayLabel.SetActive(false);
        }
    }

    void Update()
    {
        
    }
}
