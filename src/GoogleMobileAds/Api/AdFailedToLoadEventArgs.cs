#if UNITY_ANDROID || UNITY_IPHONE || UNITY_IOS

using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}

#endif
