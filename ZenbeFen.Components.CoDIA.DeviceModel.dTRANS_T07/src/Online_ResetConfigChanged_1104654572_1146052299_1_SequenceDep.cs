using System;

using CoDIA.Infrastructure.Logging;
using CoDIA.BasicDataTypes;
using CoDIA.Infrastructure.Localization;
using CoDIA.Extension.Interfaces.Frameworks.DataObjects.Framework;
using CoDIA.Components.DeviceModel.CommonClasses;
using CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
using CoDIA.Extension.Frameworks.DataObjects.RecordTypes;
using CoDIA.Extension.Frameworks.EDDDataObjects.DependencyRegistration;
using CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects;
using CoDIA.Extension.Frameworks.DataObjects.DataSets.Common;
using CoDIA.Extension.Frameworks.DataObjects.DataSets.Selections;
using CoDIA.Extension.Interfaces.Framework.DataObjects;
using CoDIA.Extension.Interfaces.Frameworks.DataObjects;

namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
	/// <summary>
	/// Single-page wizard whose Next button writes argument 1 back with its current value; success
	/// and error both restore defaults.
	/// </summary>
	public class Online_ResetConfigChanged_1104654572_1146052299_1_SequenceDep : SequenceRule
	{
		#region Private Members
		bool _IsInitializationOfButtonsDone = false;
		bool resetWizardToDefault = false;

		#endregion
		
		#region Inherited Methods
		/// <summary>
		/// override of SequenceRule.OnCurrentPageChanged()
		/// </summary>
		protected override void OnCurrentPageChanged( int oldNumber, int newNumber )
		{
					
			// The repairing of buttons behavior and style is done only once 
			// (in the first page=> CurentPage==0 and Changed==0) of the process.
			// The button settings should occur only once but it have to be scheduled here (CurentPage==0),
			// since the process(SequenceRule) object is not instantiated
			// in the InitializeSelf.  
	
			if ( oldNumber == 0 && newNumber == 0 && !_IsInitializationOfButtonsDone )
			{
							
			// Abort 
			Abort.SetIcon ( new LocalizedImage ( "ImageResources", "FMCS_failure.gif" ) );
			Abort.SetLabel( new LocalizedString( "DeviceModelResources", "Cancel", "d3b621dc-fa33-f3b3-bc50-7f686172747f", "Cancel", "-", new object[0] ) );
			
			// Previous 
			Previous.SetIcon( new LocalizedImage ( "ImageResources", "Previous.gif" ) );
			Previous.SetLabel( new LocalizedString( "DeviceModelResources", "Previous", "b396c199-99c4-907e-a295-d5b1b0c7c75f", "Previous", "-", new object[0] ) );
			
			// Next 
			Next.SetIcon ( new LocalizedImage ( "ImageResources", "Next.gif" ) );
			Next.SetLabel( new LocalizedString ( "DeviceModelResources", "ResetConfigurationChangedFlag", "4f122345-2270-caad-d2a7-02b9d6f3d2e5", "Reset configuration changed flag", "no description available", new object[0] ) );
				
		    // Previous button is always to be disabled	
			// because the sequence start with the first page and not 
			// with second As in default case.	
			Previous.Disable();

	        Next.Enable();

			Abort.Disable();
			
			// Make sure the initialization of buttons will happen only once 
			// because the Abort and Next are done in a asynchronous mode.	  			
			_IsInitializationOfButtonsDone = true;		
					
			} 
			
						    
			base.OnCurrentPageChanged (oldNumber, newNumber);
			        
		}
		
		public override void DoCalculate( object sender, IPublishingReasons reason, ButtonControl button )
		{

EDDU16DataObject bitEnumerated_errorStatus_useAsProcessData_Debug = this._arguments[0] as EDDU16DataObject;
EDDU16DataObject bitEnumerated_processDataIdentify_useAsProcessData_Debug = this._arguments[1] as EDDU16DataObject;

			// Only argument 1 gates availability; argument 0 is read into a local and not used
			// afterwards.
			calcInfo.CheckArgument(bitEnumerated_processDataIdentify_useAsProcessData_Debug);

			if (!calcInfo.available)
			{
				return;
			}
			
			if( resetWizardToDefault )
			{
				
				RestoreDefaults();
				resetWizardToDefault = false;
				return;
			}
			
			ushort page = CurrentPage;

		    switch ( page )
		    {

		    case 0:
			
			Next.Enable();
			
			if(button != null)
			{

			switch ( button.Type )
			{
			case EButtonType.NEXT:
				{
					if ( button.Start )
					{

// Writes the current value unchanged, so the write action itself drives the device, not a new
// value.
WriteParameter(bitEnumerated_processDataIdentify_useAsProcessData_Debug, new U16Value(   bitEnumerated_processDataIdentify_useAsProcessData_Debug.Value ), EButtonType.NEXT);
					}
					
					if ( button.Success )
					{
						
						resetWizardToDefault = true;

						JumpTo( 0 );

						
					}
					
					if ( button.Error )
					{
						
						
						// Unlike the restart wizards, an error also schedules a restore of
						// defaults on the next calculation.
						resetWizardToDefault = true;		
											
						JumpTo( 0 );

					}
					
					break;
				}
			}
			}
			break;
			}
		}
	



	}
	
	#endregion
}
