/*
 * Defines three opaque colours for deleted, inserted and style-changed content, as static fields
 * that are not read-only.
 */
using Groupdocs.Comparison.Common;
using System.Drawing;

internal static class DiffColors
{
    public static Color DeletedColor = Color.FromArgb(255, 252, 3, 5);
    public static Color InsertionColor = Color.FromArgb(255, 3, 2, 254);
    public static Color StyleChangeColor = Color.FromArgb(255, 4, 128, 2);
}
