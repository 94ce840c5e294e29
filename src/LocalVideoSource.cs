/*
 * An ImageSource that carries a video already held in memory, so that VideoRenderer uses its
 * MemoryStream directly instead of reading a stream first.
 */
using System.IO;
using Xamarin.Forms;

namespace Valsavan
{
    public class LocalVideoSource : ImageSource
    {
        #region Constructors

        public LocalVideoSource(MemoryStream memoryStream)
        {
            MemoryStream = memoryStream;
        }

        #endregion

        #region Properties

        public MemoryStream MemoryStream { get; }

        #endregion
    }
}
