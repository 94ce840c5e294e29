/*
 * Exposes a static Init method whose body is empty, so calling it does no work.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
using Foundation;
using UIKit;
using AVFoundation;
using AVKit;
using CoreMedia;

namespace Valsavan
{
    public static class VideoIos
    {
        public static void Init()
        {
        }
    }
}
