namespace GoogleMobileAds.Api
{
    using System;

    /// <summary>
    /// Encapsulates an ad failed to load event that returns a failed ad result.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Text describing why the ad failed to load.
        /// </summary>
        public string Message { get; set; }
    }
}
