using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
  // An event raised in response to a failure to load an advertisement.
  public class AdFailedToLoadEventArgs : EventArgs
  {
    // Provides user-readable details about the failure.
    public string Message { get; set; }
  }
}
