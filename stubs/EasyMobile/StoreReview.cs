// Stand-in for Easy Mobile's StoreReview (EasyMobile): the rating request is printed.
using UnityEngine;

namespace EasyMobile
{
    public static class StoreReview
    {
        public static void RequestRating() => Debug.Log("[storereview] rating requested");
    }
}
