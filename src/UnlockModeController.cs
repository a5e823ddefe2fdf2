/*
 * Slides and rotates a panel in from the left when enabled and out to the right when dismissed. On
 * dismissal it saves an unlock-grade-pop flag and jumps a HorizontalScrollSnap to screen 2.
 * clickable blocks further button presses once an exit starts and is reset in OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using DG.Tweening;

public class UnlockModeController : MonoBehaviour
{
	[SerializeField]
	private GameObject bg;
	[SerializeField]
	private GameObject scrollView;

	public bool clickable = true;

	// Use this for initialization
	void Start ()
	{
	}

	void OnEnable ()
	{
        LogController.UnLockModePageLog ();
        clickable = true;
        MoveInTween ();
	}

	// Update is called once per frame
	void Update ()
	{
		
	}

	#region Move

	/// <summary>
	/// Places bg past the left screen edge with 30 degrees of z rotation added. It then rotates bg
	/// level and slides it to x 0 over 0.6 s. With screenW 1080 and width 600, the start x is
	/// -1140.
	/// </summary>
	public Sequence MoveInTween ()
	{
		Vector3 tmpLocalPos = bg.transform.localPosition;
		float w;

		//设置在screen 左边
		RectTransform rect = bg.GetComponent<RectTransform> ();
		w = rect.rect.width;
        bg.transform.localPosition = new Vector3 (-ApplicationModel.screenW / 2f - w, tmpLocalPos.y, tmpLocalPos.z);
		bg.transform.Rotate (new Vector3 (0, 0, 30));
		// MoveIn
		Sequence sq = DOTween.Sequence ();
		sq.Append (bg.transform.DORotate (new Vector3 (0, 0, 0), 0.6f).SetEase (Ease.InOutBack));
		sq.Join (bg.transform.DOLocalMove (new Vector3 (0, tmpLocalPos.y, tmpLocalPos.z), 0.6f, false).SetEase (Ease.InOutBack));
        
		return sq;
	}

	/// <summary>
	/// Setting clickable false first stops both buttons from starting another exit while this one
	/// runs.
	/// </summary>
	public Sequence MoveOutTween ()
	{
		clickable = false;
		Vector3 tmpLocalPos = bg.transform.localPosition;
		RectTransform rect = bg.GetComponent<RectTransform> ();
		float w = rect.rect.width; 
		Sequence sq = DOTween.Sequence ();
		sq.Append (bg.transform.DORotate (new Vector3 (0, 0, -30), 0.6f).SetEase (Ease.InOutBack));
		sq.Join (bg.transform.DOLocalMove (new Vector3 (tmpLocalPos.x + ApplicationModel.screenW / 2f + w, tmpLocalPos.y, tmpLocalPos.z), 0.6f, false).SetEase (Ease.InOutBack));
        
		return sq;
	}

	#endregion

	public void OnCloseBtnClick ()
	{
		if (!clickable) {
			return;
		}
		MoveOutTween ().OnComplete (() => {
			gameObject.SetActive (false);
		});

		UnlockChangeScroll ();
	}

	public void OnKnowBtnClick ()
	{
		if (!clickable) {
			return;
		}
		UnlockChangeScroll ();
	}

	/// <summary>
	/// The in-memory flag is set at once, while the saved preference, the scroll jump and the
	/// deactivation wait until the panel has left.
	/// </summary>
	public void UnlockChangeScroll ()
	{
		ApplicationModel.UnlockGradePop = true;
		// unlock Grade pop 改变 Scrollview位置
		MoveOutTween().OnComplete(()=>{
            
			GameUtils.SavePreString ("unlockGradePop", "true");
			HorizontalScrollSnap sc = scrollView.GetComponent<HorizontalScrollSnap> ();
			sc.OnCurrentScreenChange (2);
			sc.GoToScreen (2);
			sc.PageStep = 2;
			scrollView.GetComponent<ScrollViewAutoScroll> ().ChangeHorizontalScrollPos (1f);
            LogController.UnLockModeSuccessLog ();
			gameObject.SetActive (false);
		});
	}
}
