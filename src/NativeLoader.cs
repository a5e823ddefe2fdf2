/*
 * SandwichLoader configured for native ads: sets the Native type before starting the scheduler.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Priority_Queue;

public class NativeLoader : SandwichLoader {

    public NativeLoader(SimplePriorityQueue<AdUnit> units, GameObject root):base(units, root, 2){
        setAdType(AdType.Native);
        initScheduler ();
    }
}
