namespace Ad
{
    /// <summary>
    /// Base of every ad unit. It keeps the unit's load and show state, reports each network
    /// callback to ADUtil.calleeADDataCollect, and on close hands whether the ad rewarded to the
    /// callback ADTrader gave with the show, then loads again.
    /// </summary>
    public abstract class ADUnitBase
    {
        /// <summary>
        /// The network's unit id.
        /// </summary>
        protected string _key;
        /// <summary>
        /// The channel name, reported as the source of each event.
        /// </summary>
        protected string _strCh;
        /// <summary>
        /// The unit reported with each event.
        /// </summary>
        protected string _code;

        bool _loading;
        bool _loaded;
        bool _showing;
        bool _rewarded;
        float _loadStartSec;
        ADExternalHandleDef.calleeBool2Void _onClose;

        internal bool isAvaiable
        {
            get { return IsUnitAvaiable(); }
        }

        internal bool loading
        {
            get { return _loading; }
        }

        internal bool showing
        {
            get { return _showing; }
        }

        /// <summary>
        /// True when a network object this unit shares is held by another unit.
        /// </summary>
        internal virtual bool occupied
        {
            get { return false; }
        }

        protected void InitUint(AdUnitRawData info)
        {
            _key = info.key;
            _strCh = info.adChannel.ToString();
            _code = info.key;
        }

        internal virtual void Dispose()
        {
            _loading = _loaded = _showing = false;
            _onClose = null;
        }

        internal virtual void DisposeRawUnit()
        {
            _loading = _loaded = false;
        }

        internal virtual void RebuildRawUnit()
        {
        }

        internal virtual void LoadAd()
        {
            _loading = true;
            _loaded = false;
            _loadStartSec = ADUtil.realtimeSinceStartup;
            Collect("ad_request", "");
        }

        internal virtual void HideBanner()
        {
        }

        internal virtual void ShowBanner()
        {
        }

        /// <summary>
        /// Shows the loaded ad; the unit is showing and no longer available until it closes.
        /// </summary>
        protected virtual void Show()
        {
            _showing = true;
            _loaded = false;
            _rewarded = false;
            Collect("ad_show", "");
        }

        protected virtual bool IsUnitAvaiable()
        {
            return _loaded && !_showing;
        }

        /// <summary>
        /// Shows the ad for ADTrader; onClose gets whether it rewarded when it closes.
        /// </summary>
        internal void Show(ADExternalHandleDef.calleeBool2Void onClose)
        {
            _onClose = onClose;
            Show();
        }

        /// <summary>
        /// Loads again, on a newly built network object when rebuild is true.
        /// </summary>
        internal void Request(bool rebuild)
        {
            if (rebuild)
                RebuildRawUnit();
            LoadAd();
        }

        protected void OnLoaded()
        {
            _loading = false;
            _loaded = true;
            Collect("ad_loaded", "", ADUtil.realtimeSinceStartup - _loadStartSec);
        }

        protected void OnError(string reason)
        {
            _loading = false;
            _loaded = false;
            Collect("ad_error", reason, ADUtil.realtimeSinceStartup - _loadStartSec);
        }

        protected void OnImpression()
        {
            Collect("ad_impression", "");
        }

        protected void OnClick()
        {
            Collect("ad_click", "");
        }

        protected void OnVideoReward()
        {
            _rewarded = true;
            Collect("ad_reward", "");
        }

        protected void OnClose()
        {
            _showing = false;
            Collect("ad_close", "");
            bool rewarded = _rewarded;
            _rewarded = false;
            ADExternalHandleDef.calleeBool2Void onClose = _onClose;
            _onClose = null;
            if (onClose != null)
            {
                // Posted to the main thread, so the caller's handler can touch Unity objects.
                ADUtil.calleeMainThread(() => onClose(rewarded));
            }
            Request(false);
        }

        void Collect(string strEvent, string reason, double loadSec = -1)
        {
            ADUtil.calleeADDataCollect(strEvent, _strCh, _code, reason, loadSec);
        }
    }
}
