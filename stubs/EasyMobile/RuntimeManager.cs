// Stand-in for Easy Mobile's RuntimeManager (EasyMobile): the module start-up the store pages ask for.
using UnityEngine;

namespace EasyMobile
{
    public static class RuntimeManager
    {
        static bool initialized;

        static RuntimeManager()
        {
            Engine.OnReset += () => initialized = false;
        }

        public static bool IsInitialized() => initialized;

        public static void Init()
        {
            if (initialized) return;
            initialized = true;
            Debug.Log("[easymobile] runtime initialized");
        }
    }
}
