using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// AdFailedToLoadEventArgs class.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Get or set the error message for the failure.
        /// </summary>
        public string Message { get; set; }
    }
}
