/*
 * The states a VideoView moves through: Initialized on attach, Prepared once its source is the
 * player's item, then Playing, Paused or Stopped, and Error when the player throws.
 */
namespace Valsavan
{
    public enum VideoStateType
    {
        Initialized,
        Prepared,
        Playing,
        Paused,
        Stopped,
        Error
    }
}
