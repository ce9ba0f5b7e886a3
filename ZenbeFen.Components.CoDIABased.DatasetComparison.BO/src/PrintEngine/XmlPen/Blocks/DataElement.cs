/*
 * Pairs an integer index with a floating-point rectangle; the struct is not visible to COM.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.PrintEngine.XmlPen.Blocks
{
	[ComVisible(false)]
	struct DataElement
	{
    public int Index;
    public RectangleF Rectangle;
	}
}
