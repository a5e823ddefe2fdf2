/*
 * Object pool whose first awakened instance becomes the shared Instance; later instances leave it
 * unchanged.
 */
using UnityEngine;

public class BoomBangNormalEffPool : ObjectPool {
	public static BoomBangNormalEffPool Instance;
	void Awake ()
	{
		if (Instance == null)
			Instance = this;
	}
}
