/*
 * Drives a four-page SIL deactivation wizard. OnCurrentPageChanged sets up the Abort, Previous and
 * Next buttons once on the start page and adjusts them on later pages. DoCalculate handles the
 * Start, Success and Error phases of button events for the current page. From the start page, a
 * read of the operational state leads to the verify page. There a write of 0 to the device command
 * value is followed by polling until the state equals 14, then a write of an empty string. The
 * counter, retryCounter and resetWizardToDefault fields carry state between calls. A set reset
 * flag makes the next DoCalculate call only run RestoreDefaults.
 */
using System;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
using CoDIA.Extension.Interfaces.Frameworks.DataObjects.Framework;

namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
	public class Online_Menu_DeActivateSILDTM_SequenceDep : SequenceRule
	{
		private enum PageNumbers
		{
			SILDeactivateStartPage = 0,
			SILDeactivateVerifyOperationalState,
			SILDeactivateConfigurePage,
			SILDeactivateErrorDialog
		};

		/// <summary>
		/// Button setup runs only on the start-to-start transition while the init flag is false;
		/// nothing in this class sets the flag back, so setup runs at most once per instance.
		/// </summary>
		protected override void OnCurrentPageChanged(int oldNumber, int newNumber)
		{
			// initialize buttons
			if (oldNumber == (int)PageNumbers.SILDeactivateStartPage && newNumber == (int)PageNumbers.SILDeactivateStartPage && _IsInitializationOfButtonsDone == false)
			{
				Abort.SetIcon(new global::CoDIA.Infrastructure.Localization.LocalizedImage("ImageResources", "FMCS_failure.gif"));
				Abort.SetLabel(new global::CoDIA.Infrastructure.Localization.LocalizedString("DeviceModelResources", "Cancel",
																						  "d3b621dc-fa33-f3b3-bc50-7f686172747f",
																						  "Cancel", "-"));
				Previous.SetIcon(new global::CoDIA.Infrastructure.Localization.LocalizedImage("ImageResources", "Previous.gif"));
				Previous.SetLabel(new global::CoDIA.Infrastructure.Localization.LocalizedString("DeviceModelResources", "Previous",
																						  "b396c199-99c4-907e-a295-d5b1b0c7c75f",
																						  "Previous", "-"));
				Next.SetIcon(new global::CoDIA.Infrastructure.Localization.LocalizedImage("ImageResources", "Next.gif"));
				Next.SetLabel(new global::CoDIA.Infrastructure.Localization.LocalizedString("DeviceModelResources", "DeactivateSIL",
																						  "adb4ddb4-b3cd-848b-9796-cb9899374774",
																						  "Deactivate SIL", "no description available"));

				// Previous stays hidden and disabled, and Abort stays disabled until the verify or
				// configure page enables it.
				Previous.Disable();
				Previous.Hide();
				Next.Enable();
				Abort.Disable();
				_IsInitializationOfButtonsDone = true;
			}


			// For all pages
			Previous.Hide();

            if (newNumber == (int)PageNumbers.SILDeactivateVerifyOperationalState)
			{
				Abort.Enable();
			}

			if (newNumber == (int)PageNumbers.SILDeactivateConfigurePage)
			{
				// On the configure page only Abort can be used; Next stays off.
				Next.Disable();
				Abort.Enable();
			}
			// Every page change this handler sees restarts the polling and configure-page step
			// counters at 0.
			retryCounter = 0;
			counter = 0;
            base.OnCurrentPageChanged(oldNumber, newNumber);
		}
	
		/// <summary>
		/// counter selects the current step inside the verify and configure pages. retryCounter
		/// counts poll reads. resetWizardToDefault defers RestoreDefaults to the next DoCalculate
		/// call.
		/// </summary>
		bool _IsInitializationOfButtonsDone = false; // always start page only uninitialized!!!
		bool resetWizardToDefault = false;
		int retryCounter = 0;
		int counter = 0;
		/// <summary>
		/// The state the verify page polls for; it is also one of the five states that enable Next.
		/// </summary>
		ushort OperationalStateActiveSafeState = 14;

		public override void DoCalculate(object sender, global::CoDIA.Extension.Interfaces.Frameworks.DataObjects.Framework.IPublishingReasons reason, global::CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies.ButtonControl button)
		{
			global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject operationalStateVar_4E_ = this._arguments[0] as global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject;
			global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDU16DataObject silDeviceCommandVar_4C_ = this._arguments[1] as global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDU16DataObject;
			global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDStringASCIIDataObject b02Var_67_ = this._arguments[2] as global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDStringASCIIDataObject;
			

			// common checks
			this.calcInfo.CheckArgument(operationalStateVar_4E_);
			this.calcInfo.CheckArgument(silDeviceCommandVar_4C_);
			// The start page is always marked valid, whether or not the arguments are available.
			this.SetItemValidity((int)PageNumbers.SILDeactivateStartPage, true);

			// When the checked arguments are not available, nothing below runs, including a
			// pending reset.
			if (this.calcInfo.available)
			{
				// The reset consumes the flag and returns, so no page logic runs in the same call
				// that restores defaults.
				if (resetWizardToDefault == true)
				{
					RestoreDefaults();
					resetWizardToDefault = false;
					return; // we should return, because RestoreDefaults sets CurrentPage to PageNumbers.SILDeactivateStartPage.
				}
            
				ushort index = this.CurrentPage;

				switch (index)
				{
					case (ushort)PageNumbers.SILDeactivateStartPage:
						// Next is enabled only for states 2, 3, 4, 7 and 14; for example, a state
						// of 5 disables it.
						if (operationalStateVar_4E_.Value == 2
                    		|| operationalStateVar_4E_.Value == 3
	                    	|| operationalStateVar_4E_.Value == 7
    	                	|| operationalStateVar_4E_.Value == 14
	                    	|| operationalStateVar_4E_.Value == 4
							)
						
						{
							this.Next.Enable();
						}
	                    else
						{
							this.Next.Disable();
						}
						// Without a button event, only the Next state above is updated.
						if (button != null)
						{
							switch (button.Type)
							{
								case EButtonType.READ:
									if (button.Start)
									{
										// After the read starts, Success moves to the verify page
										// and Error moves to the configure page.
										this.ReadParameter(operationalStateVar_4E_, EButtonType.READ);
									}
									if (button.Success)
									{
										// read was successfull --> wait until result is available --> continue after result is available
										this.JumpTo((ushort)PageNumbers.SILDeactivateVerifyOperationalState);
									}
									if (button.Error)
									{
										// read aborted by user or read failed
										this.JumpTo((ushort)PageNumbers.SILDeactivateConfigurePage);
									}
									break;
							}
						}
						break;
            		    
					case (ushort)PageNumbers.SILDeactivateVerifyOperationalState:
						if (operationalStateVar_4E_.Value == 2
                    		|| operationalStateVar_4E_.Value == 3
	                    	|| operationalStateVar_4E_.Value == 7
    	                	|| operationalStateVar_4E_.Value == 14
	                    	|| operationalStateVar_4E_.Value == 4
							)
						
						{
							this.Next.Enable();
						}
	                    else
						{
							this.Next.Disable();
						}
	                    if (button != null)
	                    {
							switch (button.Type)
							{
								case EButtonType.READ:
									if (button.Start)
									{
										// Start begins the sequence by writing 0 to the command
										// value; its Success enters the polling loop below with
										// counter 0.
										this.retryCounter = 0;
										counter = 0;
										this.WriteParameter(silDeviceCommandVar_4C_, new U16Value(0), EButtonType.READ);
									}
									if (button.Success)
									{
										// Each Success at counter 0 counts one poll. Polls 1 to 10
										// with a state other than 14 read again. An 11th Success
										// still not at 14 jumps to the configure page. Once the
										// state is 14, whatever the count, the code moves to
										// counter 1 and writes the empty string.
										switch (counter)
										{
											case 0:
												this.retryCounter++;
												if (this.retryCounter <= 10 && operationalStateVar_4E_.Value != OperationalStateActiveSafeState)
												{
													this.ReadParameter(operationalStateVar_4E_, EButtonType.READ);
												}
												else if (this.retryCounter > 10 && operationalStateVar_4E_.Value != OperationalStateActiveSafeState)
												{
													this.JumpTo((ushort)PageNumbers.SILDeactivateConfigurePage);
												}
												else
												{
                                                    this.retryCounter = 0;
                                                    counter++;
                                                    this.WriteParameter(b02Var_67_, new StringValue(""), EButtonType.READ);
												}
												break;
											// Success of the string write ends the wizard: buttons
											// are disabled and the next calculation restores
											// defaults.
											case 1:
                                                this.Next.Disable();
                                                this.Abort.Disable();
                                                this.retryCounter = 0;
                                                counter = 0;
                                                this.resetWizardToDefault = true;
                                                this.JumpTo((ushort)PageNumbers.SILDeactivateStartPage);
												break;
											default:
												break;
										}
									}
									// An error at any step, whether write, poll read or string
									// write, resets the wizard.
									if (button.Error)
									{
										resetWizardToDefault = true;
										this.JumpTo((ushort)PageNumbers.SILDeactivateStartPage);
									}
									break;
								// Finish-Button: Everything is fine until this point, so its not neccessary to proceed any further checks
								case EButtonType.INFO:
									if (button.Start)
									{
										this.resetWizardToDefault = true;
										this.JumpTo((ushort)PageNumbers.SILDeactivateStartPage);
									}
									if (button.Success)
									{
										this.resetWizardToDefault = true;
										this.JumpTo((ushort)PageNumbers.SILDeactivateStartPage);
									}
									if (button.Error)
									{
										this.resetWizardToDefault = true;
										this.JumpTo((ushort)PageNumbers.SILDeactivateStartPage);
									}
									break;
							}
	                    }
						break;
	            		
					case (ushort)PageNumbers.SILDeactivateConfigurePage:
						if (button != null)
	                    {
							// Abort button
							this.Abort.Enable();
							switch (button.Type)
							{
								case EButtonType.INFO:
										if (button.Start)
										{
		                                    // Because a page change sets counter to 0, the first
		                                    // INFO Start after entering this page only sets
		                                    // counter to 1. The second sets it to 2 and resets the
		                                    // wizard.
		                                    switch (counter)
		                                    {
		                                        case 0:
		                                            counter = 1;
		                                            break;
		                                        case 1:
		                                            counter++; // to seperate after abort and after success (counter>=2)
		                                            this.resetWizardToDefault = true;
		                                            this.JumpTo((ushort)PageNumbers.SILDeactivateStartPage);
		                                            break;
		                                    }
										}
										// An INFO error resets the wizard whatever the counter.
										if (button.Error)
										{
											resetWizardToDefault = true;
											this.JumpTo((ushort)PageNumbers.SILDeactivateStartPage);
										}
									break;
							}
                    	
    	                    break;
						}
						break;
					case (ushort)PageNumbers.SILDeactivateErrorDialog:
						
						if (button != null)
	                    {
							switch (button.Type)
							{
								case EButtonType.READ:
										// On the error dialog, starting a READ event disables Next
										// and Abort and resets the wizard back to the start page.
										if (button.Start)
										{
											this.Next.Disable();
											this.Abort.Disable();
											this.resetWizardToDefault = true;
											this.JumpTo((ushort)PageNumbers.SILDeactivateStartPage);
										}
									break;
							}
						}
						break;
				}
			}
		}
	}
}
