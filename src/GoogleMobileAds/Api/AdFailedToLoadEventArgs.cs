using System;

namespace GoogleMobileAds.Api
{
	/// <summary>
	/// Arguments passed in an on ad failed to load event.
	/// </summary>
	public class AdFailedToLoadEventArgs : EventArgs
	{
		/// <summary>
		/// Gets or sets the message describing the error that occurred while loading the ad.
		/// </summary>
		/// <value>The message describing the error that occurred while loading the ad.</value>
		public string Message { get; set; }
	}
}
