using System.Drawing;
using System.Windows.Forms;
using stdole;

namespace SelveNex
{
    /// <summary>
    /// Turns an Image into the OLE picture that Outlook folder icons take; AxHost holds the
    /// protected conversion.
    /// </summary>
    internal class PictureDispConverter : AxHost
    {
        private PictureDispConverter() : base(string.Empty)
        {
        }

        public static IPictureDisp ToIPictureDisp(Image image)
        {
            return (IPictureDisp)GetIPictureDispFromPicture(image);
        }
    }
}
