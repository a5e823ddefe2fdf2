using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Monetization;
using Priority_Queue;

public class SandwichScheduler
{
    protected Dictionary<String, SimplePriorityQueue<AdUnit>> mAdTypeQueue;
    protected SandwichLoader mBannerLoader;
    protected SandwichLoader mInterLoader;
    protected SandwichLoader mRewardLoader;
    protected SandwichLoader mNativeLoader;
    protected AdConfig adConfig;
    protected GameObject mRoot;
    private string configPath = "json/adunits/";
    private string configName = "adunit";

    public SandwichScheduler(GameObject root)
    {
        mRoot = root;
        adConfig = loadConfig();
        bucketAdType();
        initPlaform();
        initLoader();

    }

    public AdConfig loadConfig()
    {
#if UNITY_ANDROID
        configName += "_android";
#elif UNITY_IPHONE
		configName += "_ios";
#endif
        string text = RemoteConfigSingleton.Instance.getStringValue(this.configName, String.Empty);

        if (text == null || text.Length == 0)
        {
			string localeCodeSystemLanguage = LanguageHelper.GetLocaleCodeSystemLanguage();
			Debug.Log("CurrentLocale: " + LanguageHelper.GetLocaleCodeSystemLanguage());
            TextAsset textAsset = Resources.Load<TextAsset>(configPath + localeCodeSystemLanguage + "/" + configName);
            if (textAsset == null || textAsset.text == null)
            {
				Debug.Log("load config default file:" + configPath+configName);
                textAsset = Resources.Load<TextAsset>(configPath + configName);
			} else
			{
				Debug.Log("load config file:" + configPath + localeCodeSystemLanguage + "/" +configName);
			}
            text = textAsset.text;
        } else
		{
			Debug.Log("load config from RemoteConfig:" +configName);
		}
        return JsonUtility.FromJson<AdConfig>(text);
    }

    protected void initPlaform()
    {
        for (int i = 0; i < adConfig.appIds.Count; i++)
        {
            AdAppId adAppId = adConfig.appIds[i];
            String platform = adAppId.platform;
            if (platform != null)
            {
                if (!(platform == "admob"))
                {
                    if (platform == "unity")
                    {
                        Monetization.Initialize(adAppId.id, false);
                    }
                }
                else
                {
                    GoogleMobileAds.Api.MobileAds.SetiOSAppPauseOnBackground(true);
                    GoogleMobileAds.Api.MobileAds.Initialize(adAppId.id);
                }
            }
        }
    }
	    
	protected void initLoader()
	{
		foreach(KeyValuePair<string, SimplePriorityQueue<AdUnit>> kv in mAdTypeQueue)
		{
			Debug.Log("Broker log initLoader:" + kv.Key);
			String key = kv.Key;
			if (key != null)
			{
				if (!(key == "inter"))
				{
					if (!(key == "reward"))
					{
						if (!(key == "banner"))
						{

							if (key == "native")
							{
								mNativeLoader = new NativeLoader(kv.Value, mRoot);
								mNativeLoader.Load();
							}
						}
						else
						{
							mBannerLoader = new BannerLoader(kv.Value, mRoot);
							mBannerLoader.Load();
						}
					}
					else
					{
						mRewardLoader = new RewardVideoLoader(kv.Value, mRoot);
						mRewardLoader.Load();
					}
				} else
				{
		    		mInterLoader = new InterstitialLoader(kv.Value, mRoot);
					mInterLoader.Load();
				}
			}
	    }
	}
	
	public void bucketAdType()
	{
		mAdTypeQueue = new Dictionary<string, SimplePriorityQueue<AdUnit>>();
		for(int i = 0; i < adConfig.unitIds.Count; i++)
		{
			SimplePriorityQueue<AdUnit> item;
		    if (!mAdTypeQueue.ContainsKey(adConfig.unitIds[i].adType))
		    {
		        item = new SimplePriorityQueue<AdUnit>();
		        mAdTypeQueue[adConfig.unitIds[i].adType] = item;
		    }
		    else
		    {
		        item = mAdTypeQueue[adConfig.unitIds[i].adType];
		    }
		    item.Enqueue(adConfig.unitIds[i], adConfig.unitIds[i].priority);
		}
	}
	    
	public SandwichLoader BannerLoader
	{
		get
		{
		    return mBannerLoader;
		}
	}
	
	public SandwichLoader InterLoader
	{
		get
		{
		    return mInterLoader;
		}
	}
	
	public SandwichLoader RewardLoader
	{
		get
		{
		    return mRewardLoader;
		}
	}

	public SandwichLoader NativeLoader
	{
		get
		{
		    return mNativeLoader;
		}
	}
}
