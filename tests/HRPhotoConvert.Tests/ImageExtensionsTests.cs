/*
 * Checks the Thumbnail extension in its Proportion, Absolute and Cut modes on a picture of four
 * coloured quarters. It tells which part of the source landed where from one pixel near each of
 * two opposite corners, and it also checks that Thumbnail disposes its source.
 */
using System.Drawing;
using Xunit;

namespace HRPhotoConvert.Tests
{
    public class ImageExtensionsTests
    {
        /// <summary>A picture of four coloured quarters: red, green on top, blue, yellow below.</summary>
        private static Bitmap Quarters(int width, int height)
        {
            var image = new Bitmap(width, height);
            using (var graphics = Graphics.FromImage(image))
            {
                graphics.FillRectangle(Brushes.Red, 0, 0, width / 2, height / 2);
                // The right and bottom quarters take the remainder, so odd sizes are fully
                // covered: a width of 41 gives 20 and 21.
                graphics.FillRectangle(Brushes.Lime, width / 2, 0, width - width / 2, height / 2);
                graphics.FillRectangle(Brushes.Blue, 0, height / 2, width / 2, height - height / 2);
                graphics.FillRectangle(Brushes.Yellow, width / 2, height / 2, width - width / 2, height - height / 2);
            }
            return image;
        }

        private static void AssertPicture(Image image, int width, int height, Color topLeft, Color bottomRight)
        {
            using (var bitmap = (Bitmap)image)
            {
                Assert.Equal(new Size(width, height), bitmap.Size);
                Assert.Equal(topLeft.ToArgb(), bitmap.GetPixel(1, 1).ToArgb());
                Assert.Equal(bottomRight.ToArgb(), bitmap.GetPixel(width - 2, height - 2).ToArgb());
            }
        }

        [Fact]
        public void ThumbnailModes()
        {
            // Proportion fits the picture within the box, keeping its ratio: 400x300 scales by
            // 0.25 to 100x75.
            AssertPicture(Quarters(400, 300).Thumbnail(100, 100, ThumbnailMode.Proportion), 100, 75, Color.Red, Color.Yellow);
            AssertPicture(Quarters(300, 400).Thumbnail(100, 100, ThumbnailMode.Proportion), 75, 100, Color.Red, Color.Yellow);
            // Absolute stretches the picture to exactly 60x80 whatever its ratio.
            AssertPicture(Quarters(400, 300).Thumbnail(60, 80, ThumbnailMode.Absolute), 60, 80, Color.Red, Color.Yellow);
            // Cut copies width by height pixels from the offset, unscaled: here the yellow quarter.
            AssertPicture(Quarters(400, 300).Thumbnail(50, 40, 250, 200, ThumbnailMode.Cut), 50, 40, Color.Yellow, Color.Yellow);
            // Without an offset, Cut starts at 0,0, inside the red quarter.
            AssertPicture(Quarters(400, 300).Thumbnail(50, 40, ThumbnailMode.Cut), 50, 40, Color.Red, Color.Red);
            var source = Quarters(40, 40);
            source.Thumbnail(10, 10, ThumbnailMode.Absolute).Dispose();
            // System.Drawing throws ArgumentException when Width is read on a disposed Bitmap, so
            // this shows that Thumbnail disposed its source.
            Assert.Throws<System.ArgumentException>(() => source.Width);
        }
    }
}
