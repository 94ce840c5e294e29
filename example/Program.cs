/*
 * Does the iOS host's part on the stand-ins in stubs/, then runs the commands read from stdin.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using AVFoundation;
using AVKit;
using Foundation;
using Valsavan;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

// The flag may appear anywhere among the arguments, but args[0] is always read as the video path,
// so the flag must not come first.
bool stream = args.Contains("--stream");
// Commands whose first word is one of these names set that VideoView property by reflection from
// the rest of the line.
string[] settings = { "AutoPlay", "FullScreen", "LoopPlay", "Muted", "ShowController", "Volume" };

// Stream mode re-reads the file each time the factory is called; local mode reads it once, here,
// so a missing file throws at once.
ImageSource Read(string path) => stream
    ? ImageSource.FromStream(token => Task.FromResult<Stream>(new MemoryStream(File.ReadAllBytes(path))))
    : new LocalVideoSource(new MemoryStream(File.ReadAllBytes(path)));

VideoIos.Init();
var export = typeof(VideoView).Assembly.GetCustomAttributes<ExportRendererAttribute>().First(e => e.ViewType == typeof(VideoView));
var renderer = (ViewRenderer<VideoView, UIKit.UIView>)Activator.CreateInstance(export.RendererType);
var videoView = new VideoView { Source = Read(args[0]), VideoSource = stream ? VideoSource.Stream : VideoSource.Local };
renderer.SetElement(videoView);
// Blocks with no timeout until the renderer leaves Initialized; with a stream source that happens
// only after the stream is read.
SpinWait.SpinUntil(() => videoView.VideoState != VideoStateType.Initialized);
var controller = (AVPlayerViewController)renderer.Control.NextResponder;
var player = controller.Player;

for (string line; (line = Console.ReadLine()) != null;)
{
    // Splitting into at most two parts lets a path argument keep its spaces; a bare word leaves
    // words[1] out of range, which the catch reports.
    var words = line.Split(' ', 2);
    try
    {
        switch (words[0])
        {
            case "start": videoView.Start(); break;
            case "pause": videoView.Pause(); break;
            case "stop": videoView.Stop(); break;
            // Posts the end of playback for the current item, as the player would.
            case "end": NSNotificationCenter.DefaultCenter.PostNotificationName(AVPlayerItem.DidPlayToEndTimeNotification.ToString(), player.CurrentItem); break;
            case "source": videoView.Source = Read(words[1]); break;
            case var name when settings.Contains(name):
                var property = typeof(VideoView).GetProperty(name);
                // ChangeType parses with the current culture, so "Volume 0.5" gives the double
                // 0.5, and "Muted yes" throws and is skipped.
                property.SetValue(videoView, Convert.ChangeType(words[1], property.PropertyType));
                break;
            default: throw new ArgumentException("unknown command");
        }
    }
    catch (Exception e)
    {
        Console.WriteLine($"skipped '{line}': {e.Message}");
        continue;
    }
    // The size comes from the file the player's item points at, the copy the renderer made of the
    // source.
    Console.WriteLine($"{videoView.VideoState}: rate {player.Rate}, muted {player.Muted}, volume {player.Volume}, full screen {controller.WantsFullScreenLayout}, controls {controller.ShowsPlaybackControls}, item {new FileInfo(player.CurrentItem.Url.Path).Length} bytes");
}
