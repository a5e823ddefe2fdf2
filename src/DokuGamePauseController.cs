/*
 * Pause menu whose select-level button hands off to the game manager's return-to-level-panel call.
 */
using UnityEngine;
using UnityEngine.UI;

public class DokuGamePauseController : PauseController
{
    public void OnClickedSelectLevel()
    {
        ColorDokuGameManager.Instance.OnClickReturnLevelPanel();
    }
}
