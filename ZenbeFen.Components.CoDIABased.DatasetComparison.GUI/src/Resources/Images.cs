/*
 * Builds four tree icons once, when the class is first used: each is a 16 by 16 bitmap with one
 * coloured sign drawn in its centre. The bitmap becomes the default image of a LocalizedImage that
 * has its own key in the resource namespace.
 */
using System.Drawing;
using CoDIA.Infrastructure.Localization;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.Resources
{
    /// <summary>
    /// The parity icons of the result tree. No image resources are in the repo: each default image is a
    /// sign drawn in code (equal, unequal, not comparable, dynamic).
    /// </summary>
    internal static class Images
    {
        /// <summary>
        /// Shared by all four images; the key passed to Create tells them apart.
        /// </summary>
        private const string ResourceNamespace = "Resources.DatasetComparisonGUI.Resources.Images";

        /// <summary>
        /// Each field calls Create, so each bitmap is drawn once during type initialization.
        /// </summary>
        internal static readonly LocalizedImage ImageCompareIndicatorParityEqualSign = Create("ImageCompareIndicatorParityEqualSign", "=", Color.Green);
        internal static readonly LocalizedImage ImageCompareIndicatorNonParityUnEqualSign = Create("ImageCompareIndicatorNonParityUnEqualSign", "\u2260", Color.Red);
        internal static readonly LocalizedImage ImageCompareIndicatorNotComparable = Create("ImageCompareIndicatorNotComparable", "?", Color.DarkOrange);
        internal static readonly LocalizedImage ImageDynamicParameter = Create("ImageDynamicParameter", "~", Color.Blue);

        private static LocalizedImage Create(string id, string sign, Color color)
        {
            // Not disposed here, because the LocalizedImage keeps it as its default image.
            Bitmap image = new Bitmap(16, 16);
            using (Graphics graphics = Graphics.FromImage(image))
            using (Font font = new Font(FontFamily.GenericSansSerif, 11f, FontStyle.Bold, GraphicsUnit.Pixel))
            using (Brush brush = new SolidBrush(color))
            {
                // Centred both ways, so the sign sits in the middle of the 16 by 16 cell.
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                graphics.DrawString(sign, font, brush, new RectangleF(0, 0, 16, 16), format);
            }
            // The key is the id passed in, which matches the field's name.
            LocalizedImage localizedImage = new LocalizedImage(ResourceNamespace, id);
            localizedImage.DefaultImage = image;
            return localizedImage;
        }
    }
}
