using UnityEngine;

public class StoreRestorePopController : MonoBehaviour
{
    [SerializeField]
    private bool istrue;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Closes the restore popup.
    /// </summary>
    public void OnKnowBtnClick()
    {
        MusicController.PlaySoundByName("button");

        gameObject.SetActive(false);
    }
}
