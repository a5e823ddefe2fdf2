using System.Collections.Generic;
using UnityEngine;

namespace Ad
{
    /// <summary>
    /// Shows the ads of a scene: Show takes the scene's first available unit and calls back when it
    /// closes, true when it rewarded. Nothing in the program places units in a scene, so every scene
    /// has none and Show does nothing.
    /// </summary>
    public class ADTrader
    {
        internal static readonly ADTrader inst = new ADTrader();

        readonly Dictionary<string, List<ADUnitBase>> _sceneUnits = new Dictionary<string, List<ADUnitBase>>();

        internal void Show(string scene, ADExternalHandleDef.calleeVoid2Void onClose)
        {
            Show(scene, rewarded => onClose());
        }

        /// <summary>
        /// With no available unit nothing shows and onResult is not called.
        /// </summary>
        internal void Show(string scene, ADExternalHandleDef.calleeBool2Void onResult)
        {
            ADUnitBase unit = AvaiableUnit(scene);
            if (unit == null)
            {
                Debug.Log("ADTrader no ad avaiable for " + scene);
                return;
            }
            unit.Show(onResult);
        }

        /// <summary>
        /// "ready", "showing", "loading", "notready", or "none" for a scene without units.
        /// </summary>
        internal string SceneState(string scene)
        {
            List<ADUnitBase> units = Units(scene);
            if (units.Count == 0)
                return "none";
            if (AvaiableUnit(scene) != null)
                return "ready";
            foreach (ADUnitBase unit in units)
            {
                if (unit.showing)
                    return "showing";
            }
            foreach (ADUnitBase unit in units)
            {
                if (unit.loading)
                    return "loading";
            }
            return "notready";
        }

        internal bool IsAvaiable(string scene)
        {
            return AvaiableUnit(scene) != null;
        }

        /// <summary>
        /// Loads each unit of the scene that is neither loaded, loading, showing nor occupied.
        /// </summary>
        internal void Load(string scene)
        {
            foreach (ADUnitBase unit in Units(scene))
            {
                if (!unit.isAvaiable && !unit.loading && !unit.showing && !unit.occupied)
                    unit.Request(false);
            }
        }

        ADUnitBase AvaiableUnit(string scene)
        {
            foreach (ADUnitBase unit in Units(scene))
            {
                if (unit.isAvaiable)
                    return unit;
            }
            return null;
        }

        List<ADUnitBase> Units(string scene)
        {
            List<ADUnitBase> units;
            if (_sceneUnits.TryGetValue(scene, out units))
                return units;
            return new List<ADUnitBase>();
        }
    }
}
