using System.Drawing;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("tests")]

namespace minikin.Properties
{
    /// <summary>
    /// The program's images. The clock art is missing: each is a blank placeholder of one colour,
    /// coloured for a reactant with experimental data, gray for one without.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap clock
        {
            get { return Blank(Color.SteelBlue); }
        }

        internal static Bitmap clock_gray
        {
            get { return Blank(Color.Silver); }
        }

        private static Bitmap Blank(Color color)
        {
            Bitmap bitmap = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bitmap))
                g.Clear(color);
            return bitmap;
        }
    }
}
