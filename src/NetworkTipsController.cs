using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
#if UNITY_IOS || UNITY_MAC || UNITY_TVOS
using UnityEngine.iOS;
#endif

public class NetworkTipsController : GameParentScript
{
	[SerializeField]
	private Image imgPanel;
	[SerializeField]
	private GameObject bg;
	[HideInInspector]
	public GameOverController gameOverController;

	private UIScreenPos bgPos;

	private string netstate;

	private bool isnetworkClick = false;


	public void OnEnable()
	{
		if (bgPos == null)
		{
			bgPos = GameUtils.SetUIToButtomScreen(bg);
		}else{
			bg.transform.localPosition = bgPos.endPos;
		}

		imgPanel.color = new Color(0f, 0f, 0f, 0f);
		ItemMoveIn();

		clickable = true;
		isnetworkClick = false;

		CheckInternetOption.NetworkState param = CheckInternetOption.GetInstance().netState;
		netstate = "unknow";
		switch (param) {
			case CheckInternetOption.NetworkState.NOTREACHABLE:
				netstate = "notReachable";
				break;
			case CheckInternetOption.NetworkState.CELLULAR_RESTRICTED:
				netstate = "cellularRestricted";
				break;
			case CheckInternetOption.NetworkState.WIFI_RESTRICTED:
				netstate = "wifiRestricted";
				break;
			case CheckInternetOption.NetworkState.NETWORK_RESTRICTED:
				netstate = "networkRestricted";
				break;
			default:
				break;
		}
		LogController.NetworkSetPageIn (netstate);
	}


	public void ItemMoveIn()
	{
			imgPanel.DOFade(0.8f, 0.3f)
					.OnComplete(() =>
					{
						//go on move
						GameUtils.UIBottomToTargetTween(bg, bgPos.oriPos);
					});

	}


	//clicked when close
	public void OnCloseBtnClick()
	{

			if (!clickable)
			{
				return;
			}

			clickable = false;
			LogController.NetworkSetCloseClickLog();


			GameUtils.UITargetToButtomTween(bg, bgPos.endPos)
					 .OnComplete(() =>
					 {
						 imgPanel.DOFade(0f, 0.3f)
					                .OnComplete(()=>{
                                       
							           clickable = true;
							           gameOverController.OnEnableSignOption(true);
							           gameObject.SetActive(false);
					                       
					                 });
					 });
	}


	public void OnOpenNetWorkClick()
	{
		if (!clickable)
		{
			return;
		}

		clickable = false;
		isnetworkClick = true;

		LogController.NetworkSetOpenClickLog ();

		CheckInternetOption.NetworkState param = CheckInternetOption.GetInstance ().NetState;
		switch (param) {
		case CheckInternetOption.NetworkState.CELLULAR_RESTRICTED:
		case CheckInternetOption.NetworkState.NETWORK_RESTRICTED:
		case CheckInternetOption.NetworkState.WIFI_RESTRICTED:
			OpenAndroidSysSettings.Instance.OpenAndroidApplicationSettings ();
			break;
		default:
			OpenAndroidSysSettings.Instance.OpenAndroidSettings ();
			break;
		}


	}

	private void PauseTime()
    {
    }

    private void ResumeApp()
    {
        DebugUtils.DebugLog("NeworkTipsController  ResumeApp");
		if (isnetworkClick) {
			DebugUtils.DebugLog("NeworkTipsController  isnetworkClick");
			isnetworkClick = false;

			GameServiceOption.Instance.GameServiceInitPassive();//朝google发起唤醒

			//do panel move out 
			GameUtils.UITargetToButtomTween(bg, bgPos.endPos)
						.OnComplete(() =>
						  {
							  imgPanel.DOFade(0f, 0.3f)
										.OnComplete(()=>{

										  clickable = true;
										  gameOverController.OnEnableSignOption(false);
										  gameObject.SetActive(false);
										    
										});
						  });

		}


	}


    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
			PauseTime ();
        }
    }

    void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
			ResumeApp ();
        }
    }


}
