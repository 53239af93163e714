/*
 * Converts a WriteableBitmap into a JPEG held in a new MemoryStream. The pixels are read as packed
 * 32-bit ints, split into three byte planes, and passed to the FluxJpeg encoder. Any exception
 * yields null instead of a stream.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;
using FluxJpeg.Core;
using FluxJpeg.Core.Encoder;

namespace WPClientSDK.Video
{
    internal class JpegEncoder
    {
        internal static Stream Encode(WriteableBitmap bmp)
        {
            try
            {
                MemoryStream ms = new MemoryStream();

                int w = bmp.PixelWidth;
                int h = bmp.PixelHeight;
                // One int per pixel; the stride w * 4 is the byte length of a row, so the rows
                // land one after another in p.
                int[] p = new int[w * h];
                bmp.CopyPixels(p, w * 4, 0);

                // init buffers
                byte[][,] raster = new byte[3][,];
                raster[0] = new byte[w, h];
                raster[1] = new byte[w, h];
                raster[2] = new byte[w, h];

                ColorModel model = new ColorModel();
                model.colorspace = ColorSpace.RGB;

                int i = 0;
                // The walk is row by row, matching the copy order. For example, 0xFF336699 gives
                // planes 0x33, 0x66 and 0x99, and the top byte is dropped.
                for (int y = 0; y < h; ++y)
                {
                    for (int x = 0; x < w; ++x)
                    {
                        int color = p[i++];
                        raster[0][x, y] = (byte)(color >> 16);
                        raster[1][x, y] = (byte)(color >> 8);
                        raster[2][x, y] = (byte)(color);
                    }
                }

                // encode the image into the stream
                Image img = new Image(model, raster);
                FluxJpeg.Core.Encoder.JpegEncoder encoder = new FluxJpeg.Core.Encoder.JpegEncoder(img, 95, ms);
                encoder.Encode();

                return ms;
            }
            catch (Exception)
            {
                // Null covers every failure, from copying to encoding, so callers must check for
                // it.
                return null;
            }
        }
    }
}
