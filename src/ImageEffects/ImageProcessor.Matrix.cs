using System.Drawing.Imaging;

namespace ImageEffects
{
    internal static partial class ImageProcessor
    {
        /// <summary>The identity colour matrix, which leaves every pixel as it is.</summary>
        private static object CreateIdentityMatrix()
        {
            return new ColorMatrix();
        }
    }
}
