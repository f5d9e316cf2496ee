/*
 * Prepares text for WinForms display by fitting a path into a pixel width with an ellipsis, and
 * turns booleans into Yes/No, On/Off or Enabled/Disabled labels.
 */
using System.Windows.Forms;
using System.Drawing;

namespace LORRIRIA.HeatNetOnline
{
    public static class StringHelper
    {
        public static string CompactPath(this string str, int width, Font font)
        {
            // ModifyString makes MeasureText write the shortened path into the string it is given,
            // so a copy shields the caller's string.
            string labelText = string.Copy(str);
            
            TextFormatFlags flags = TextFormatFlags.ModifyString | TextFormatFlags.PathEllipsis;
            System.Windows.Forms.TextRenderer.MeasureText(labelText, font, new Size(width, 0), flags);
            return labelText;
        }

        public static string GetYesNoString(bool yes)
        {
            return (yes ? "Yes" : "No");
        }

        public static string GetOnOffString(bool on)
        {
            return (on ? "On" : "Off");
        }

        public static string GetEnabledDisabledString(bool enabled)
        {
            return (enabled ? "Enabled" : "Disabled");
        }
    }
}
