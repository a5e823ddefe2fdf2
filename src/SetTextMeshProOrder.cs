/*
 * Applies the serialized sorting order to the object's TextMeshPro renderer each time the object
 * is enabled.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// 设置文字的显示层级
/// </summary>
public class SetTextMeshProOrder : MonoBehaviour
{
    [SerializeField]private int sortOrder;
    void Start()
    {

    }


    private void OnEnable()
    {
        this.gameObject.GetComponent<TextMeshPro>().sortingOrder = sortOrder;
    }
    void Update()
    {

    }
}
