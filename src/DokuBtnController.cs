using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// A level button of SelectLevelPanel: shows the level number in the colour of its state, and a
/// tap on an enabled one starts that level.
/// </summary>
public class DokuBtnController : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI levelText;
    [SerializeField] private Image btnImage;
    [SerializeField] private Button button;

    private Group group;
    private Level level;

    /// <summary>
    /// Pooled buttons move between pages, so each call takes the level the button now stands for.
    /// </summary>
    public void initBtn(Group group, Level level, string label, Color color, bool enabled)
    {
        this.group = group;
        this.level = level;
        // Named after its level so the hierarchy tells the pooled buttons apart.
        name = group.category + " level " + label;
        levelText.text = label;
        btnImage.color = color;
        button.interactable = enabled;
    }

    public void OnBtnClick()
    {
        MusicController.PlaySoundByName("button");
        ColorDokuApplicationModel.SetCurrentLevelAndGroup(level, group);
        ColorDokuGameManager.Instance.StartLevel();
    }
}
