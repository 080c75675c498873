/*
 * Returns a text box's contents with surrounding whitespace trimmed off.
 */
using System;

namespace HRPhotoConvert
{
    public static class TextBoxExtensions
    {
        public static string Text(this System.Windows.Forms.TextBox box)
        {
            return box.Text.Trim();
        }
    }
}
