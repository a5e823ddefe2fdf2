using UnityEngine;

/// <summary>
/// The level-passed part of the DualMatch panel. The game manager holds a reference to it but
/// calls nothing on it: the level change is shown by the manager's own effects.
/// </summary>
public class DualMatchLevelPassController : MonoBehaviour
{
}
