/*
 * Shows the star count: each time the object is enabled, ApplicationModel.StarNum is written as
 * text into the TextMeshProUGUI on the same GameObject.
 */
using UnityEngine;
using TMPro;
public class StarNumberController : MonoBehaviour
{

	void Start()
	{

	}

	void Update()
	{

	}

	void OnEnable()
	{
		ChangeStarNumText(ApplicationModel.StarNum);
	}

	void OnDisable()
	{

	}

    public void ChangeStarNumText(int to){
        gameObject.GetComponent<TextMeshProUGUI>().text = "" + ApplicationModel.StarNum;
    }
}
