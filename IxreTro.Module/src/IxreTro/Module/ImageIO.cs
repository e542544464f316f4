using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Linq;
using System.Text;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace IxreTro.Module
{
    /// <summary>
    /// Managed the loading and saving of image (photo) fles
    /// </summary>
    public static class ImageIO
    {
        #region Bitmap save and load
        private static ImageCodecInfo GetEncoder(ImageFormat format)
        {
            ImageCodecInfo[] codecs = ImageCodecInfo.GetImageDecoders();
            foreach (ImageCodecInfo codec in codecs)
            {
                if (codec.FormatID == format.Guid)
                {
                    return codec;
                }
            }
            return null;
        }

        public static int StoredPictureHeight;

        /// <summary>
        /// Resize and Save an Image
        /// </summary>
        /// <param name="file">The filepath to the picture</param>
        public static void ResizeBitmapFile(string file)
        {
            string tempfile = Path.GetFileName(file);
            tempfile = Path.Combine(SharedUtil.TempFolder, tempfile);
            using (var bitmap = System.Drawing.Image.FromFile(file) as Bitmap)
            {
                SaveBitmap(bitmap, tempfile);
            }
            File.Delete(file);
            File.Move(tempfile, file);
        }
        /// <summary>
        /// Resize and Save an Image
        /// </summary>
        /// <param name="file">The filepath to the picture</param>
        public static void SaveBitmap(Bitmap bmp, string file)
        {
            Bitmap newscaledBmp = ResizeImage(bmp, null, StoredPictureHeight);

            // Get the image encoder for JPEG:
            ImageCodecInfo imageCodecInfo = GetEncoder(ImageFormat.Jpeg);

            // Create an Encoder object:
            System.Drawing.Imaging.Encoder imageEncoder = System.Drawing.Imaging.Encoder.Quality;

            // Create an EncoderParameters object high-quality 85 and low-quality 15 :
            EncoderParameters imageEncoderParameters = new EncoderParameters(1);
            EncoderParameter imageEncoderParameter = new EncoderParameter(imageEncoder, 85L);

            imageEncoderParameters.Param[0] = imageEncoderParameter;

            // Save the bitmap as a JPG file full path - remember to annotate file name extension as “.JPG”:
            newscaledBmp.Save(file, imageCodecInfo, imageEncoderParameters);
            newscaledBmp.Dispose();
        }
        /// <summary>
        /// Load a picture and return a object of Image
        /// </summary>
        /// <param name="extPictureNumber">the value of PictureBase.ExternalPictureNumber</param>
        /// <param name="extPicFolder">the value of the setting SettingsHandler.ExternalPictureDirectory</param>
        /// <returns></returns>
        public static Image LoadExtPicture(string extPictureNumber, string extPicFolder)
        {
            if (string.IsNullOrEmpty(extPicFolder))
                return null;

            try
            {
                string PictureAbsPathName = GetExtPictureFullPath(extPictureNumber, extPicFolder);

                Image Picture = ImageFromFileNonLocking(PictureAbsPathName);

                return Picture;
            }
            catch (Exception Ex)
            {
                return null;
            }
        }

        static readonly string[] supportedFileExtensions = new[] { ".bmp", ".gif", ".jpg", ".jpeg", ".tif", ".tiff", ".png" };
        /// <summary>
        /// Check if a picture exists, if not return null for the filename.
        /// </summary>
        /// <param name="extPictureNumber">the value of PictureBase.ExternalPictureNumber</param>
        /// <param name="extPicFolder">the value of the setting SettingsHandler.ExternalPictureDirectory</param>
        /// <returns></returns>
        public static bool ExistsExtPicture(string extPictureNumber, string extPicFolder)
        {
            return !string.IsNullOrEmpty(GetExtPictureFullPath(extPictureNumber, extPicFolder));
        }

        /// <summary>
        /// get the AbsolutPath to a picture, if a picture not exists, return null for the path.
        /// </summary>
        /// <param name="extPictureNumber">the value of PictureBase.ExternalPictureNumber</param>
        /// <param name="extPicFolder">the value of the setting SettingsHandler.ExternalPictureDirectory</param>
        /// <returns></returns>
        public static string GetExtPictureFullPath(string extPictureNumber, string extPicFolder)
        {
            if (string.IsNullOrEmpty(extPicFolder))
                return null;

            try
            {
                var info = new DirectoryInfo(extPicFolder);
                var files = new ArrayList();
                files.AddRange(info.GetFiles(extPictureNumber + ".*").Where(f => supportedFileExtensions.Contains(f.Extension.ToLowerInvariant())).ToArray());
                if (files.Count == 0)
                {
                    return null;
                }
                FileInfo file = (FileInfo)files[0];
                return file.FullName;
            }
            catch (Exception Ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Opens a Bitmap using a file path in a non-locking way by copying the original bitmap.
        /// </summary>
        /// <param name="file">Image full path.</param>
        public static Image ImageFromFileNonLocking(string file)
        {
            using (Bitmap originalBMP_temp = new Bitmap(file))
            {
                System.Drawing.Image Result = new Bitmap(originalBMP_temp);
                return Result;
            }
        }
        #endregion
        #region PicHashValueing
        /// <summary>
        /// Gets the hash value of a picture
        /// </summary>
        /// <param name="img">The picture</param>
        /// <param name="nbytes">The max number of bytes that is evaluated for the HashValue</param>
        /// <returns>HashValue</returns>
        public static UInt32 GetHashValue(Image img, int nbytes = 256)
        {
            var imgBytes = new byte[nbytes];
            UInt32 Result = 0;

            MemoryStream ms = new MemoryStream();
            try
            {
                img.Save(ms, img.RawFormat);
                Buffer.BlockCopy(ms.ToArray(), 0, imgBytes, 0, (int)Math.Min(nbytes, ms.Length));
            }
            finally
            {
                ms.Dispose();
                var crc32 = new ICSharpCode.SharpZipLib.Checksum.Crc32();
                crc32.Update(imgBytes);
                Result = (UInt32)crc32.Value;
            }

            return Result;
        }
        #endregion
        #region PictureScaling
        /// <summary>
        /// Resize an image
        /// </summary>
        /// <param name="image">The image to resize</param>
        /// <param name="newWidth">The new Width</param>
        /// <param name="newHeight">The new Height</param>
        /// <returns>A BitMap</returns>
        public static Bitmap ResizeImage(Image image, int? newWidth, int? newHeight)
        {
            if (newWidth == image.Width && newHeight == image.Height)
            {
                return (Bitmap)image;
            }

            int width = image.Width;
            int height = image.Height;

            if (newWidth.HasValue && newHeight.HasValue)
            {
                width = newWidth.Value;
                height = newHeight.Value;
            }
            // if height passed, calculate proportional new width
            else if (newHeight.HasValue)
            {
                height = newHeight.Value;
                width = (image.Width * newHeight.Value) / image.Height;
            }
            // if width passed, calculate proportional new height
            else if (newWidth.HasValue)
            {
                width = newWidth.Value;
                height = (image.Height * newWidth.Value) / image.Width;
            }

            var destRect = new Rectangle(0, 0, width, height);
            var destImage = new Bitmap(width, height);

            destImage.SetResolution(image.HorizontalResolution > 0 ? image.HorizontalResolution : 96, image.VerticalResolution > 0 ? image.VerticalResolution : 96); // a JPEG without one, or a copied bitmap, has none under Mono's libgdiplus

            using (Graphics graphics = Graphics.FromImage(destImage))
            {
                graphics.CompositingMode = CompositingMode.SourceCopy;
                graphics.CompositingQuality = CompositingQuality.HighQuality;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = SmoothingMode.HighQuality;
                graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;

                using (var wrapMode = new ImageAttributes())
                {
                    wrapMode.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
                    graphics.DrawImage(image, destRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, wrapMode);
                }
            }
            return destImage;
        }
        #endregion
    }
}
