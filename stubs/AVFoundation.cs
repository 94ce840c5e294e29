/*
 * Stands in for iOS's AVFoundation, which only an iOS device has: a player that keeps what it is
 * told (item, rate, time, volume) and decodes nothing, and an item made from a file's URL.
 */
using CoreMedia;
using Foundation;

namespace AVFoundation
{
    public enum AVPlayerActionAtItemEnd
    {
        Advance,
        Pause,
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
        public AVPlayerActionAtItemEnd ActionAtItemEnd { get; set; } = AVPlayerActionAtItemEnd.Pause;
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
