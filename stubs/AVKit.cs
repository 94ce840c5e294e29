/*
 * Stands in for iOS's AVKit, which only an iOS device has: a view controller holding a player and
 * whether playback controls are shown.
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
