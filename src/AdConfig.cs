/*
 * Serializable container pairing the list of app ids with the list of ad units.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AdConfig
{
	public List<AdAppId> appIds;
	public List<AdUnit> unitIds;
}
