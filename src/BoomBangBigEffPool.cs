/*
 * Object pool whose first awakened instance becomes the shared Instance; later instances leave it
 * unchanged.
 */
using UnityEngine;

public class BoomBangBigEffPool : ObjectPool {

	public static BoomBangBigEffPool Instance;
	void Awake ()
	{
		if (Instance == null)
			Instance = this;
	}
}
