/*
 * Adds to the partial SequenceRule class a private method that takes no input and only calls the
 * inherited JumpTo with the fixed value 20, so which call happens is decided wherever this method
 * is invoked.
 */
namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
    using global::CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
    using global::CoDIA.Extension.Frameworks.DataObjects.SubModelItems;
    using global::CoDIA.Extension.Frameworks.EDDDataObjects.Communications;
    using global::CoDIA.Extension.Frameworks.EDDDataObjects.Devices;
    using global::CoDIA.Extension.Frameworks.EDDDataObjects.RulesAndDependancies;
    using global::CoDIA.Extension.Frameworks.EDDDataObjects.SubDeviceItems;
    using global::CoDIA.Extension.Frameworks.EDDDataObjects.Variables;
    using global::CoDIA.Extension.EDDDataTypes;
    using global::CoDIA.Frameworks.DeviceApplicationModules.EDDL.EDDLBuilder;

    /// <summary>
    /// SequenceRule Graph for Online_ActivateSILDTM
    /// </summary>
    public partial class Online_ActivateSILDTM_134680541_1691240801_1_SequenceDep : SequenceRule
    {
        /// <summary>
        /// SequenceRule Detail for Online_ActivateSILDTM_SILSelectSensorConnection2
        /// </summary>
        private void JumpToNext_from_SILSelectSensorConnection2()
        {
            // The target 20 is a literal, and nothing in this method checks it against the rule's
            // other steps, so if that numbering changes this value must change with it.
            JumpTo(20);
        }
    }
}
