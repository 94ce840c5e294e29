/*
 * Tells which kind of ImageSource a VideoView's Source is: Local, a LocalVideoSource carrying its
 * MemoryStream, or Stream, a StreamImageSource whose stream is read before playing.
 */
namespace Valsavan
{
    public enum VideoSource
    {
        Local,
        Stream
    }
}
