/*
 * Stands in for iOS: AVKit's player view controller.
 */
using AVFoundation;
using UIKit;

namespace AVKit
{
    public class AVPlayerViewController : UIViewController
    {
        public AVPlayer Player { get; set; }
        public bool ShowsPlaybackControls { get; set; } = true;
    }
}
