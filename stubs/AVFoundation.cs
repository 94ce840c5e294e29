/*
 * Stands in for iOS: AVFoundation's player, which keeps what it is told and decodes nothing.
 */
using CoreMedia;
using Foundation;

namespace AVFoundation
{
    /// <summary>
    /// Only None exists here; the iOS enum also has Advance and Pause.
    /// </summary>
    public enum AVPlayerActionAtItemEnd
    {
        None
    }

    public class AVPlayerItem : NSObject
    {
        public static NSString DidPlayToEndTimeNotification { get; } = new NSString("AVPlayerItemDidPlayToEndTimeNotification");

        public AVPlayerItem(NSUrl url)
        {
            Url = url;
        }

        public NSUrl Url { get; }
    }

    public class AVPlayer : NSObject
    {
        public AVPlayerActionAtItemEnd ActionAtItemEnd { get; set; }
        public bool Muted { get; set; }
        public float Volume { get; set; } = 1;
        public float Rate { get; private set; }
        public CMTime CurrentTime { get; private set; }
        public AVPlayerItem CurrentItem { get; private set; }

        public void Play() => Rate = 1;

        public void Pause() => Rate = 0;

        public void Seek(CMTime time) => CurrentTime = time;

        public void ReplaceCurrentItemWithPlayerItem(AVPlayerItem item) => CurrentItem = item;
    }
}
