/*
 * Scales or crops an image into a new bitmap. The main Thumbnail method works out the output size
 * and source rectangle from the mode. It then draws into the bitmap with high-quality settings and
 * disposes the input image. The shorter overload calls it with a zero offset.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace HRPhotoConvert
{
    public enum ThumbnailMode
    {
        /// <summary>
        /// 根据原始图像比例生成缩略图
        /// </summary>
        Proportion = 0,

        /// <summary>
        /// 根据提供的大小生成缩略图
        /// </summary>
        Absolute = 1,

        /// <summary>
        /// 根据提供的宽度和高度从起始坐标处裁剪生成缩略图
        /// </summary>
        Cut = 2
    }

    public static class ImageExtensions
    {
        /// <summary>
        /// 生成缩略图
        /// </summary>
        /// <param name="image">图像</param>
        /// <param name="width">最大宽度</param>
        /// <param name="height">最大高度</param>
        /// <param name="offsetX">源图像水平起始坐标</param>
        /// <param name="offsetY">源图像垂直起始坐标</param>
        /// <param name="mode">生成模式</param>
        public static Image Thumbnail(this Image image, int width, int height, int offsetX, int offsetY, ThumbnailMode mode)
        {
            // Output size starts as the requested size, and the source rectangle as the whole
            // image; the mode may change either.
            int sourceWidth = image.Width, sourceHeight = image.Height, thumbnailWidth = width, thumbnailHeight = height;

            switch (mode)
            {
                // 根据原始图像比例计算输出大小
                case ThumbnailMode.Proportion:
                    // Proportion keeps the requested width for landscape images and scales the
                    // height to match; e.g. 400x200 with width 100 gives height 200*100/400=50.
                    // Square and portrait images keep the height instead.
                    if (sourceWidth > sourceHeight) { thumbnailHeight = (int)(sourceHeight * ((decimal)thumbnailWidth / sourceWidth)); }
                    else { thumbnailWidth = (int)(sourceWidth * ((decimal)thumbnailHeight / sourceHeight)); }
                    break;
                // 根据裁切大小生成缩略图
                case ThumbnailMode.Cut:
                    // Cut copies a width-by-height region from the offset without scaling.
                    sourceWidth = thumbnailWidth; sourceHeight = thumbnailHeight;
                    break;
                // 直接生成缩略图
                case ThumbnailMode.Absolute: break;
            }

            var bitmap = new Bitmap(thumbnailWidth, thumbnailHeight);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                try
                {
                    graphics.SmoothingMode = SmoothingMode.HighQuality;
                    graphics.CompositingQuality = CompositingQuality.HighQuality;
                    // The source rectangle starting at the offset is stretched to fill the output;
                    // in Absolute mode it keeps the full image size.
                    graphics.DrawImage(image, new Rectangle(0, 0, thumbnailWidth, thumbnailHeight), offsetX, offsetY, sourceWidth, sourceHeight, GraphicsUnit.Pixel);
                }
                finally
                {
                    // The input image is disposed even if drawing fails, so callers must not use
                    // it afterwards; they own the returned bitmap.
                    image.Dispose();
                }
            }

            return bitmap;
        }

        /// <summary>
        /// 生成缩略图
        /// </summary>
        /// <param name="image">图像</param>
        /// <param name="width">最大宽度</param>
        /// <param name="height">最大高度</param>
        /// <param name="mode">生成模式</param>
        public static Image Thumbnail(this Image image, int width, int height, ThumbnailMode mode)
        {
            return Thumbnail(image, width, height, 0, 0, mode);
        }
    }
}
