/*
 * Holds a level group and the index where its current page's levels start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DokuPageController : MonoBehaviour
{
    public Group currentGroup;
    public int currentPageLevelStartIndex;
}
