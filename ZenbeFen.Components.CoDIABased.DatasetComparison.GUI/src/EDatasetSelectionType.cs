/*
 * Selection kinds reported, as an array, through the panel's input-mode selection event.
 */
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.GUI
{
    public enum EDatasetSelectionType
    {
        Online,
        Offline,
        File
    }
}
