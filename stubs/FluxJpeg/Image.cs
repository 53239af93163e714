// Stands in for FluxJpeg.Core's ColorSpace, ColorModel and Image (the FluxJpeg/FJCore library is
// not on NuGet): only the members WPClientSDK's JpegEncoder uses.
namespace FluxJpeg.Core
{
    public enum ColorSpace
    {
        RGB
    }

    public class ColorModel
    {
        public ColorSpace colorspace;
    }

    /// <summary>
    /// An image held as one byte plane per colour component, each indexed [x, y].
    /// </summary>
    public class Image
    {
        internal ColorModel ColorModel { get; private set; }
        internal byte[][,] Raster { get; private set; }
        internal int Width { get { return Raster[0].GetLength(0); } }
        internal int Height { get { return Raster[0].GetLength(1); } }

        public Image(ColorModel model, byte[][,] raster)
        {
            ColorModel = model;
            Raster = raster;
        }
    }
}
