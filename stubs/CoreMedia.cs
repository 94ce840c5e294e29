/*
 * Stands in for iOS: CoreMedia's time, a value over a timescale.
 */
namespace CoreMedia
{
    public struct CMTime
    {
        public CMTime(long value, int timescale)
        {
            Value = value;
            TimeScale = timescale;
        }

        public long Value { get; }
        public int TimeScale { get; }
    }
}
