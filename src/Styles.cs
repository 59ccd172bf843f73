/*
 * Shared fonts created once for the whole program, so controls reuse the same Font objects instead
 * of making their own; none of them is disposed here.
 */
using System.Drawing;

namespace SELDAVO
{
    public static class Styles
    {
        public static readonly Font SmallBoldFont = new Font("Segoe UI", 8f, FontStyle.Bold);
        public static readonly Font ListHeadingFont = new Font("Segoe UI Black", 10f);
        public static readonly Font ButtonFont = new Font("Segoe UI Black", 10f);
        public static readonly Font NormalFont = new Font("Segoe UI", 9f);
        public static readonly Font ListItemFont = new Font("Segoe UI", 8.25f);
    }
}
