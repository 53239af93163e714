// Stands in for FluxJpeg.Core.Encoder.JpegEncoder (the FluxJpeg/FJCore library is not on NuGet):
// the RGB planes are copied into a System.Drawing bitmap and System.Drawing's JPEG codec writes them.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace FluxJpeg.Core.Encoder
{
    public class JpegEncoder
    {
        private readonly Image image;
        private readonly int quality;
        private readonly Stream output;

        public JpegEncoder(Image image, int quality, Stream output)
        {
            this.image = image;
            this.quality = quality;
            this.output = output;
        }

        /// <summary>
        /// Writes the image to the output stream as a baseline JPEG at the given quality (0-100).
        /// </summary>
        public void Encode()
        {
            int w = image.Width;
            int h = image.Height;
            byte[][,] raster = image.Raster;
            using (Bitmap bitmap = new Bitmap(w, h, PixelFormat.Format24bppRgb))
            {
                BitmapData data = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
                byte[] row = new byte[data.Stride];
                for (int y = 0; y < h; y++)
                {
                    // 24bpp rows are stored blue, green, red.
                    for (int x = 0; x < w; x++)
                    {
                        row[x * 3] = raster[2][x, y];
                        row[x * 3 + 1] = raster[1][x, y];
                        row[x * 3 + 2] = raster[0][x, y];
                    }
                    Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, data.Stride);
                }
                bitmap.UnlockBits(data);

                ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
                using (EncoderParameters parameters = new EncoderParameters(1))
                {
                    parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);
                    bitmap.Save(output, codec, parameters);
                }
            }
        }
    }
}
