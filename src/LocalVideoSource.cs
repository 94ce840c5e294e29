/*
 * An ImageSource carrying a video held in memory, which VideoRenderer uses without reading.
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
