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
	/// Same single-page wizard as the other restart rule: Next writes an empty string to the reset
	/// action parameter.
	/// </summary>
	public class Online_RestartDevice_80902859_1392430034_1_SequenceDep : SequenceRule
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
			Next.SetLabel( new LocalizedString ( "DeviceModelResources", "RestartDevice", "e3dccd7a-84df-a39d-773b-7961587d9fa3", "Restart device", "no description available", new object[0] ) );
				
		    // Previous button is always to be disabled	
			// because the sequence start with the first page and not 
			// with second As in default case.	
			Previous.Disable();

	        // Next starts the write, so it is the only button left enabled on entry.
	        Next.Enable();

			Abort.Disable();
			
			// Make sure the initialization of buttons will happen only once 
			// because the Abort and Next are done in a asynchronous mode.	  			
			_IsInitializationOfButtonsDone = true;		
					
			} 
			
						    
			base.OnCurrentPageChanged (oldNumber, newNumber);
			        
		}
		
		/// <summary>
		/// Runs on argument changes and on button events; button is null when no button triggered
		/// the call.
		/// </summary>
		public override void DoCalculate( object sender, IPublishingReasons reason, ButtonControl button )
		{

EDDStringASCIIDataObject resetActionExpert_expertDDValue = this._arguments[0] as EDDStringASCIIDataObject;
EDDEnumerated8DataObject sensorTypeGlobal = this._arguments[1] as EDDEnumerated8DataObject;
EDDBitEnumerated16DataObject operationalMode_expert = this._arguments[2] as EDDBitEnumerated16DataObject;


			/* #################################################
             * # Logging
             * #################################################
             */
			Log.Debug( this, "Menu Item Visibility Dependencies of menu RestartDevice");

			/* ##################################################
             * # Check Arguments CoDIA Object
             * ##################################################
             */
			
				// Number of Arguments: 3
				// 0 : resetActionExpert-expertDDValue:STRING_ASCII
				// 1 : sensorType_global:ENUM8
				// 2 : operationalMode-expert:BITENUM16
			
			calcInfo.CheckArgument(sensorTypeGlobal);
			
			// Argument 0 is not checked here, so availability depends only on arguments 1 and 2.
			calcInfo.CheckArgument(operationalMode_expert);

			if (!calcInfo.available)
			{
				return;
			}
			
			// Set after a successful write; the next calculation restores defaults and returns
			// without handling any button.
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

// The write happens only in the Start phase of the Next press.
WriteParameter(resetActionExpert_expertDDValue, new StringValue(""), EButtonType.NEXT);
					}
					
					if ( button.Success )
					{
						
						// Defaults are restored on the next call, so this pass only returns to
						// page 0.
						resetWizardToDefault = true;
						
						// Reset the context to what was before wizard
                        // has started the sequence
						JumpTo( 0 );

					}
					
					// On error the restore flag is not set, so only the page is reset.
					if ( button.Error )
					{
						
						// Reset the context to what was before wizard
                        // has started the sequence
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
