/*
 * Measures how long the app stays in the background. A pause records Time.timeSinceLevelLoad and
 * logs the pause; regaining focus logs the time elapsed since that mark. Both values are reset
 * whenever the component is enabled or disabled.
 */
using UnityEngine;

public class CheckApplicationExit : MonoBehaviour {

	protected float  pauseDuration;
	protected float  pauseScenceTime;

	public void OnEnable () {
		pauseDuration = 0;
		pauseScenceTime =0;
	}

	public void OnDisable()
	{
		pauseDuration = 0;
		pauseScenceTime =0;
	}

	void PauseTime()
	{
		pauseScenceTime = Time.timeSinceLevelLoad;
		LogController.ApplicationPause ();
		Debug.Log ("CheckApplicationExit pauseTime LogModel.Instance.gametype==="+LogModel.Instance.gametype+
			"LogModel.Instance.gamemode==="+LogModel.Instance.gamemode);
		Debug.Log ("CheckApplicationExit pauseTime pauseScenceTime==="+pauseScenceTime);
	}
	void ResumeApp()
	{
		Debug.Log ("CheckApplicationExit resumeApp  pauseScenceTime=="+pauseScenceTime);
		// If focus arrives without an earlier pause, pauseScenceTime is still 0, so the duration
		// equals the whole time since the level loaded.
		pauseDuration = Time.timeSinceLevelLoad - pauseScenceTime;
		LogController.ApplicationResume (pauseDuration);
		Debug.Log ("CheckApplicationExit resumeList LogModel.Instance.gametype==="+LogModel.Instance.gametype+
			"LogModel.Instance.gamemode==="+LogModel.Instance.gamemode);
		Debug.Log ("CheckApplicationExit resumeApp pauseDuration==="+pauseDuration);
	}
	void OnApplicationPause (bool pauseStatus)
	{
		Debug.Log ("CheckApplicationExit pauseStatus=="+pauseStatus);
		if (pauseStatus) {
			// The Home key check only adds a log line; the pause is recorded either way.
			if (Input.GetKey(KeyCode.Home))
			{
				Debug.Log("CheckApplicationExit OnApplicationPause  home keydown");
			}
			PauseTime();
		}
	}
	void OnApplicationFocus (bool hasFocus)
	{
		Debug.Log ("CheckApplicationExit OnApplicationFocus hasFocus==="+hasFocus);
		// Losing focus is ignored; only the pause callback sets the mark.
		if (hasFocus) {
			ResumeApp ();
		}
	}

	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}
