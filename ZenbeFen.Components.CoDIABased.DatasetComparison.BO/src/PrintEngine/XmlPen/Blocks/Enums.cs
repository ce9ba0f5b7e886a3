/*
 * Enumerations of block kinds, horizontal alignment, horizontal docking and vertical docking for
 * the XmlPen blocks.
 */
namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.PrintEngine.XmlPen.Blocks
{
  enum BlockType
  {
    Line,
    Picture,
    TextLabel,
    TextVariable,
    Panel,
    UserDefined,
    /// <summary>
    /// NotInitialized sits in the middle of the list, so its value is 6; default(BlockType) is
    /// Line, not NotInitialized.
    /// </summary>
    NotInitialized,
    PictureVariable,
    GroupPanel,
    TwoColumnGroupPanel,
    FloatingPanel
  }

  enum AlignType
  {
    Left,
    Right,
    Center,
    NoAlignment
  }

  enum enumDockingType
  {
    Left,
    Right,
    Fill
  }

  enum enumVerticalDockingType
  {
    Normal,
    Bottom
  }

}
