/*
 * Base for native ad brokers; registers under the "native" label and treats disabling of the shown
 * panel as the ad closing.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public abstract class NativeBroker : ADBroker {

		protected GameObject mTemplate;

		public NativeBroker (AdUnit unitID) : base (unitID, "native") {
		}

		public override void Show (GameObject panel) {
				base.Show ();
		}
        protected void onPanelDisable (object sender, EventArgs args) {
				DebugUtils.DebugLog("onPanelDisable");
				((GameObject)sender).transform.GetComponent<BehaviorHelper>().OnDisableHandler -= onPanelDisable;
				HandleAdClosed (this, args);
				mTemplate = null;
		}
}
