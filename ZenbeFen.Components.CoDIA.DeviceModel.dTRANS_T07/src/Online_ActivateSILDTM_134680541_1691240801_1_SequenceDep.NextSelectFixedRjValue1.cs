using CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;

/// <summary>Namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07 </summary>
namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
	/// <summary>DataObject &quot;dTRANS_T07_SequenceDep_8_from_ProcessDataIn_from_IODD_1.0_DTM_1.5_1691243970&quot;</summary>
	/// <uuid>ee09cceebd2f4e4e87b5b28e8300976a</uuid>
	public partial class Online_ActivateSILDTM_134680541_1691240801_1_SequenceDep : SequenceRule
	{
		/// <summary>&quot;jumpToNextDependencyMethod&quot; for precondition NOT evaluable.</summary>
		/// <mapping>
		///		<value-mapping>
		///			<source>
		///				<index>1</index>
		///				<value>true</value>
		///			</source>
		///			<target>
		///				<method>JumpToNext_from_SILSelectFixedRjValue1</method>
		///			</target>
		///		</value-mapping>
		/// </mapping>
		private void JumpToNext_from_SILSelectFixedRjValue1()
		{
			// Moves the sequence straight to step 16 and skips the steps in between. This is the
			// method the mapping names for source index 1 having the value true.
			JumpTo(Dependencies.ID_FLOW_SILVerifyFixedRjValue1);
		}
	}
}
