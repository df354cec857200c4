// Stand-in for Kendo.Mvc (not served here): the image browser's thumbnails, an image scaled to fit a box.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Kendo.Mvc.UI
{
    public class ImageSize
    {
        public int Width { get; set; }

        public int Height { get; set; }
    }

    public interface IImageResizer
    {
        ImageSize Resize(ImageSize originalSize, ImageSize targetSize);
    }

    /// <summary>Scales down to fit within the target, keeping the aspect ratio; never enlarges.</summary>
    public class FitImageResizer : IImageResizer
    {
        public ImageSize Resize(ImageSize originalSize, ImageSize targetSize)
        {
            var scale = Math.Min(1.0, Math.Min((double)targetSize.Width / originalSize.Width, (double)targetSize.Height / originalSize.Height));
            return new ImageSize
            {
                Width = Math.Max(1, (int)Math.Round(originalSize.Width * scale)),
                Height = Math.Max(1, (int)Math.Round(originalSize.Height * scale))
            };
        }
    }

    public class ThumbnailCreator
    {
        private readonly IImageResizer _resizer;

        public ThumbnailCreator(IImageResizer resizer)
        {
            _resizer = resizer;
        }

        /// <summary>The image in the stream, resized, encoded in the given content type (PNG when it names none known).</summary>
        public byte[] Create(Stream source, ImageSize desiredSize, string contentType)
        {
            source.Position = 0;
            using (var image = Image.FromStream(source))
            {
                var size = _resizer.Resize(new ImageSize { Width = image.Width, Height = image.Height }, desiredSize);
                using (var thumbnail = new Bitmap(size.Width, size.Height))
                using (var output = new MemoryStream())
                {
                    using (var graphics = Graphics.FromImage(thumbnail))
                    {
                        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        graphics.DrawImage(image, 0, 0, size.Width, size.Height);
                    }
                    var format = ImageCodecInfo.GetImageEncoders().FirstOrDefault(e => e.MimeType == contentType);
                    thumbnail.Save(output, format != null ? new ImageFormat(format.FormatID) : ImageFormat.Png);
                    return output.ToArray();
                }
            }
        }
    }
}
