/*
 * Two contracts for printable blocks. The first covers a tree of child blocks that is set up from
 * an XML node, scaled, measured and drawn onto a Graphics surface, and can report whether another
 * page follows. The second covers blocks that bind to a DataSet, report the data they use and say
 * whether they are containers.
 */
using System.Collections;
using System.Data;
using System.Drawing;
using System.Xml;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.PrintEngine.XmlPen
{
  interface IXmlPenBlock
  {
    bool Initialize(XmlNode xmlBlockDef);
    void SetScalingFactor(float scalingFactor);
    /// <summary>
    /// The Graphics object is passed by ref. The out flag reports whether the block falls outside
    /// the drawing area.
    /// </summary>
    RectangleF GetDrawingSize(ref Graphics gr, RectangleF childBlocksSize, bool isClippedByParent, out bool isOutOfDrawingArea);
    void DrawBlock(ref Graphics gr, RectangleF rectDrawRegion, PointF offset);

    void StartSizeCalculation();
    void StopSizeCalculation();

    bool AddChildBlock(IXmlPenBlock block);
    IXmlPenBlock GetChildBlock(int index);
    int GetChildCount();
    void RemoveChildBlock(int index);
    bool IsNextPageAvailable();
  }

  interface IXmlPenBlockData
  {
    bool InitDataSet(ref DataSet ds);
    bool GetDataSet(out DataSet dsFull, out DataSet dsCurrentCustomized);
    bool GetUsedDataRefs(out Hashtable hstUsedData);
    bool IsContainer();
    bool ProcessAsFirstElement(string strTableName, bool bFirstElement);
  }
}
