/*
 * Wraps two dataset reader operations as resumable sequences and supplies the menu item type that
 * one of them builds. Each public Sequence_ method binds its proxy to a SequenceContext and hands
 * its arguments to CoRoutine.ExecuteSequence. The proxy unpacks them by position and calls the
 * _Impl method, which uses ExecutionPosition and the context's object stack to tell a first entry
 * from a resumed one. GetItemInformation picks an EDDMenuDataItem or an EDDVariableDataItem by the
 * runtime type of the value, and ReadDataset starts an inner read on a child context and waits for
 * it. An EDDMenuDataItem first reads only its Flags field and then, unless the menu is not
 * applicable, queues Items, Label, Validity and Style; ParseInformation handles each response and
 * marks the item ready once every field has arrived.
 */
using System;
using CoDIA.BasicDataTypes;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Localization;
using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.RequestIdentifiers;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Helpers;
namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.DatasetReader
{
    #region GeneratedClasses
    #region Class EddDatasetReader
    /// <summary>
    /// Keeps the resource manager and the two unit strings that it passes into every
    /// EDDVariableDataItem it builds; the other collaborators go to the base reader.
    /// </summary>
    internal class EddDatasetReader : DatasetReader
    {
    	private readonly IResourceManager _ResourceManager;
    	private string _unit_inch8;
    	private string _unit_inch16;
    	
        #region Sequence GetItemInformation
    
        /// <summary>
        /// Only stores references; nothing is read until a sequence is started.
        /// </summary>
        internal EddDatasetReader(IResourceManager resourceManager, IDataAccessServer dataAccessServer, CancelActionsManager cancelActionsManager, ErrorRecorder errorRecorder, ProgressHelper progressHelper, string unit_inch8, string unit_inch16)
            : base(dataAccessServer, cancelActionsManager, errorRecorder, progressHelper)
        {
        	_ResourceManager = resourceManager;
        	_unit_inch8 = unit_inch8;
        	_unit_inch16 = unit_inch16;
        }
    
    /// <summary>
    /// Runs in one step at position 0. Any later position first pops the two saved locals, in
    /// reverse of their push order, and then throws ExecutionFinishedException, so a finished
    /// sequence can't be re-entered to build a second item.
    /// </summary>
    [SynchronousExecutionAllowed]
    	private void Sequence_GetItemInformation_Impl(SequenceContext context, RequestIdentifierFactory clientReferencesFactory, CoDIAValue dataValue, IBasicDataObjectFlagsValue dataFlags)
    	{
    		// A negative position means the context was never started through ExecuteSequence.
    		if (context.ExecutionPosition < 0) { throw new ExecutionNotStartedException(); }
    		context.ExecutionState = SequenceContext.SequenceExecutionState.Processing;
    		DataItemInformation data_item = default(DataItemInformation);
    		object[] seq_results = default(object[]);
    		
    		if ((context.ExecutionPosition != 0))
    		{
    			seq_results = ((object[]) (context.PopObject()));
    			data_item = ((DataItemInformation) (context.PopObject()));
    		}
    		
    		if (context.ExecutionPosition > 0) 
    		{ 
    			throw new ExecutionFinishedException(); 
    		}
    		
    		data_item = null;
    		
    		// The two type checks are independent. A value matching neither leaves data_item null
    		// and leads to the error result below. The menu item receives the flags and the error
    		// recorder, while the variable item gets the parameter block transfer setting and the
    		// unit strings instead.
    		if (dataValue is CoDIA.Extension.EDDDataTypes.EDDMenu)
    		{
    			data_item = new EDDMenuDataItem(_ResourceManager, clientReferencesFactory, (dataValue as CoDIA.Extension.EDDDataTypes.EDDMenu), dataFlags, _ErrorRecorder);
    		}
    		
    		if (dataValue is CoDIA.Extension.EDDDataTypes.EDDVariable)
    		{
    			data_item = new EDDVariableDataItem(_ResourceManager, clientReferencesFactory, (dataValue as CoDIA.Extension.EDDDataTypes.EDDVariable), UseParameterBlockDataTransfer, _unit_inch8, _unit_inch16);
    		}
    		
    		// On success the result array holds the item as its only element; on failure the array
    		// is empty and the exception carries the message.
    		if (data_item != default(DataItemInformation))
    		{
    			seq_results = new object[] { data_item };
    			context.SetSequenceResult(CoDIAException.Success, seq_results);
    		}
    		else
    		{
    			context.SetSequenceResult(new CoDIAException("Unknown EDD object found."), new object[0]);
    		}
    		
    		context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    		return;
    	}
    	
    	/// <summary>
    	/// The parameter order here must match the array built in Sequence_GetItemInformation
    	/// (factory, value, flags); a mismatch fails at the casts.
    	/// </summary>
    	[SynchronousExecutionAllowed]
    	[SequenceImplementationFound]
    	private void Sequence_GetItemInformation_Proxy(SequenceContext context)
    	{
    		var parms = context.SequenceParameters;
    		Sequence_GetItemInformation_Impl(context, ((RequestIdentifierFactory) (parms[0])), ((CoDIAValue) (parms[1])), ((IBasicDataObjectFlagsValue) (parms[2])));
    	}
    
    	/// <summary>
    	/// Passing null starts a fresh context, while a disposed context is refused rather than
    	/// restarted. The proxy is stored as the context's sequence function before ExecuteSequence
    	/// is called with the arguments.
    	/// </summary>
    	protected override void Sequence_GetItemInformation(SequenceContext context, RequestIdentifierFactory clientReferencesFactory, CoDIAValue dataValue, IBasicDataObjectFlagsValue dataFlags)
    	{
    		var sf = new SequenceFunction(Sequence_GetItemInformation_Proxy);
    		
    		if (context == null) { context = new SequenceContext(); }
    		if (context.IsDisposed()) {
                    throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
                }
    		context.ContextInformation.SequenceFunction = sf;
    		
    		CoRoutine.ExecuteSequence(context, new object[] { clientReferencesFactory, dataValue, dataFlags });
    	}
    
        #endregion
    
    
        #region Sequence ReadDataset
    
        /// <summary>
        /// Two-step sequence. At position 0 it starts the inner read on a child context and yields.
        /// When resumed at position 1 it pops that child context, skips the start block and passes
        /// on context.ExecutionResult.Result as its own result. Positions above 1 throw
        /// ExecutionFinishedException.
        /// </summary>
        [SynchronousExecutionAllowed]
    	private void Sequence_ReadDataset_Impl(SequenceContext context, DataObjectReferenceValue root, DataReference[] cmpMasterDataReferences)
    	{
    		if (context.ExecutionPosition < 0) { throw new ExecutionNotStartedException(); }
    		context.ExecutionState = SequenceContext.SequenceExecutionState.Processing;
    		SequenceContext internal_read_dataset_context = default(SequenceContext);
    		if (context.ExecutionPosition != 0)
    		{
    			internal_read_dataset_context = ((SequenceContext) (context.PopObject()));
    		}
    		
    		if (context.ExecutionPosition != 1)
    		{
    			if (context.ExecutionPosition > 1) 
    			{ 
    				throw new ExecutionFinishedException(); 
    			}
    			
    			// The child context is created from this context, and the wait below names
    			// position 1 as the place to resume.
    			internal_read_dataset_context = new SequenceContext(context);
    			Sequence_InternalReadDataset(internal_read_dataset_context, root, cmpMasterDataReferences);
    			
    			context.Yield();
    			
    			// When the call must wait, the child context is pushed for the resumed call to
    			// pop. Root and the references are written back into the parameter array because
    			// the proxy reads them from slots 0 and 1 on every entry.
    			if (context.WaitForResponse(1))
    			{
    				context.PushObject(internal_read_dataset_context);
    				((object[]) (context.SequenceParameters))[0] = root;
    				((object[]) (context.SequenceParameters))[1] = cmpMasterDataReferences;
    				return;
    			}
    			
    			// No wait is needed here, so the result is set further down in this same call.
    			context.BreakAfterYield = true;
    		}
    		
    		context.SetSequenceResult(context.ExecutionResult.Result);
    		context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    		return;
    	}
    	
    	/// <summary>
    	/// Slot 0 holds the root and slot 1 the master references, matching both
    	/// Sequence_ReadDataset and the write-back in the wait branch.
    	/// </summary>
    	[SynchronousExecutionAllowed]
    	[SequenceImplementationFound]
    	private void Sequence_ReadDataset_Proxy(SequenceContext context)
    	{
    		var parms = context.SequenceParameters;
    		Sequence_ReadDataset_Impl(context, ((DataObjectReferenceValue) (parms[0])), ((DataReference[]) (parms[1])));
    	}
    
    	/// <summary>
    	/// Follows the same start rules as Sequence_GetItemInformation: null gives a new context,
    	/// and a disposed one throws.
    	/// </summary>
    	public void Sequence_ReadDataset(SequenceContext context, DataObjectReferenceValue root, DataReference[] cmpMasterDataReferences)
    	{
    		var sf = new SequenceFunction(Sequence_ReadDataset_Proxy);
    		
    		if (context == null) { context = new SequenceContext(); }
    		if (context.IsDisposed()) {
                    throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
                }
    		context.ContextInformation.SequenceFunction = sf;
    		
    		CoRoutine.ExecuteSequence(context, new object[] { root, cmpMasterDataReferences });
    	}
    	
    	#endregion
    }
    #endregion
    
    
    #region Class EDDMenuDataItem
    /// <summary>
    /// Collects one menu's flags, label, validity, style and item list from separate read
    /// responses. It tracks which fields have arrived in a bit set and which phase of reading it is
    /// in.
    /// </summary>
    public class EDDMenuDataItem : DataItemInformation
    {
        /// <summary>
        /// Set by the full constructor from the first label string; the constructor taking only an
        /// error recorder leaves it null.
        /// </summary>
        public readonly String Name;
    	/// <summary>
    	/// Filled only when the Items response is handled, and null before that.
    	/// </summary>
    	private bool[] _IsPrintableFlags;
        private String _Label;
        private CoDIA.BasicDataTypes.BooleanValue _Validity;
    	private CoDIA.Extension.EDDDataTypes.EDDMenuStyle _Style;
    	private EDDMenuReadingState _ReadingState;
    	
    	private CoDIA.Extension.EDDDataTypes.EDDMenu _EDDMenuObject;
    	/// <summary>
    	/// Bit set of fields whose responses have been handled, compared with AllDataFields to
    	/// detect completion.
    	/// </summary>
    	private EDDMenuDataFields _DataFieldsReadyStatus;
    	private ErrorRecorder _ErrorRecorder;
    	
    	
    	#region EDDMenuDataItem's Calculated Fields
    	
    	/// <summary>
    	/// The index is checked against the flags from the Items list before indexing, so this only
    	/// works after Items has been processed.
    	/// </summary>
    	public bool IsItemPrintable(int index)
    	{
    		CoDIA.Extension.EDDDataTypes.List.MenuItemsList.CheckIfIndexNotOutOfRange(this, index, _IsPrintableFlags);
    		return _IsPrintableFlags[index];
    	}
    	
    	#endregion


    	#region EDDMenuDataItem's Constructors

    	/// <summary>
    	/// Builds an item with no menu object and no name, and queues no field, so no read response
    	/// is expected for it.
    	/// </summary>
    	public EDDMenuDataItem(ErrorRecorder errorRecorder)
    	{
    		_Label = null;
    		_Validity = null;
    		_Style = null;
    		_ReadingState = EDDMenuReadingState.Nothing;
    		
    		_DataFieldsReadyStatus = EDDMenuDataFields.None;
    		
    		_ErrorRecorder = errorRecorder;
    	}
    	
        /// <summary>
        /// Only the Flags field is queued here. The other four are queued in ParseInformation once
        /// the flags show that the menu is applicable.
        /// </summary>
        public EDDMenuDataItem(IResourceManager resourceManager, RequestIdentifierFactory clientReferenceFactory, CoDIA.Extension.EDDDataTypes.EDDMenu menuObject, IBasicDataObjectFlagsValue dataFlags, ErrorRecorder errorRecorder)
            : base(resourceManager, clientReferenceFactory, false)
        {
            DbC.RequireParameterNotNull(this, menuObject);
            _ErrorRecorder = errorRecorder;
            _Label = null;
            _Validity = null;
            _Style = null;
            _ReadingState = EDDMenuReadingState.Nothing;
            _EDDMenuObject = menuObject;
            _DataFieldsReadyStatus = EDDMenuDataFields.None;
            
            // Rejects any other flags type before the casts below, which would otherwise yield
            // null.
            DbC.Require(this, dataFlags is CoDIA.Extension.DataTypes.DataObjectFlagsValue, "DataObjectFlagsValue expected for menu flags");
            // The flags passed in with the object give initial printable, applicable and visible
            // values; a Flags field read that returns flags later overwrites them.
            _IsPrintable = (dataFlags as CoDIA.Extension.DataTypes.DataObjectFlagsValue).IsPrintable;
            _IsNotApplicable = (dataFlags as CoDIA.Extension.DataTypes.DataObjectFlagsValue).IsNotApplicable;
            _IsVisible = (dataFlags as CoDIA.Extension.DataTypes.DataObjectFlagsValue).IsVisible;
            
            addFieldForReading(EDDMenuDataFields.Flags, menuObject.Flags);
            Name = ExtractName(menuObject);
        }

    	/// <summary>
    	/// Uses the first entry of the label's string array as the name; an empty array gives
    	/// String.Empty.
    	/// </summary>
    	private String ExtractName(CoDIA.Extension.EDDDataTypes.EDDMenu menuObject)
    	{
    		String[] result = menuObject.Label.Value;
    		String name = String.Empty;
    		if (result.Length >= 1)
    		{
    			name = result[0];
    		}
    		return name;
    	}
    
        #endregion
    
    
        #region EDDMenuDataItem's Methods
    
        /// <summary>
        /// Converts the enum bit to the int index used by the base bookkeeping;
        /// GetIndexByClientReference in ParseInformation converts it back.
        /// </summary>
        private void addFieldForReading(EDDMenuDataFields dataField, CoDIA.BasicDataTypes.DataObjectReferenceValue dataRefValue)
        {
    		AddFieldForReading((int)dataField, dataRefValue);
    	}
    	
    	
    	/// <summary>
    	/// Marks the field done before handing it back to the base class. Example: after Flags (4),
    	/// Items (1), Label (2) and Validity (8) the status is 15; adding Style (16) makes it 31,
    	/// equal to AllDataFields, and the state becomes Ready. Ready is never cleared here.
    	/// </summary>
    	private void removeFieldForReading(EDDMenuDataFields dataField, int clientReference)
    	{
    		this._DataFieldsReadyStatus |= dataField;
    		if (_DataFieldsReadyStatus == EDDMenuDataFields.AllDataFields)
    		{
    			_ReadingState = EDDMenuReadingState.Ready;
    		}
    		RemoveFieldForReading((int)dataField, clientReference);
    	}
 
        /// <summary>
        /// Called once per read response, where the client reference identifies the field being
        /// answered. Flags is accepted only in the Nothing state and the other four fields only
        /// after flags evaluation, so a response arriving out of order fails the Require check.
        /// </summary>
        public override void ParseInformation(int clientReference, ReadResponseData readResponseData)
        {
            DbC.Assert(this, clientReference > 0, "nix");
            CoDIAValue paramValue = readResponseData.Value;
            EDDMenuDataFields curDataField = (EDDMenuDataFields)GetIndexByClientReference(clientReference);
            DbC.Require(this,
            	(((curDataField == EDDMenuDataFields.Flags) && (_ReadingState == EDDMenuReadingState.Nothing))
            	|| ((curDataField == EDDMenuDataFields.Style) && (_ReadingState == EDDMenuReadingState.IsPrintableEvaluationCompleted))
            	|| ((curDataField == EDDMenuDataFields.Validity) && (_ReadingState == EDDMenuReadingState.IsPrintableEvaluationCompleted))
            	|| ((curDataField == EDDMenuDataFields.Label) && (_ReadingState == EDDMenuReadingState.IsPrintableEvaluationCompleted))
            	|| ((curDataField == EDDMenuDataFields.Items) && (_ReadingState == EDDMenuReadingState.IsPrintableEvaluationCompleted))),
            	"Invalid reading state. Check internal state machine");
            
            bool mustHandleReadingError = false;
            // Fields are handled only when ProcessReadingResult returns true. A reading that
            // finished with errors is still handled, using a default value for its field.
            if (ProcessReadingResult(clientReference, paramValue))
            {
            	if (IsReadingFinishedWithErrors(clientReference))
				{
					mustHandleReadingError = true;
				}
            	
	            switch (curDataField)
	            {
    	        	case EDDMenuDataFields.Flags:
                    {
                        // Flags come from the response's Flags rather than its Value. When they
                        // are missing, the values from the constructor are kept.
                        CoDIA.Extension.DataTypes.DataObjectFlagsValue dataObjFlags = readResponseData.Flags as CoDIA.Extension.DataTypes.DataObjectFlagsValue;
                        if (!mustHandleReadingError) DbC.Assert(this, (dataObjFlags != null), "Expected that received flags id type of 'DataObjectFlagsValue'");
                
                        if (dataObjFlags != null)
                        {
                            _IsPrintable = dataObjFlags.IsPrintable;
                            _IsNotApplicable = dataObjFlags.IsNotApplicable;
                            _IsVisible = dataObjFlags.IsVisible;
                        }


                        // A not-applicable menu ends here: it becomes Ready with only Flags read,
                        // and the other four fields are never queued. In that case IsValid fails
                        // its Require and Label returns an empty string.
                        if (_IsNotApplicable)
                        {
                            _ReadingState = EDDMenuReadingState.Ready;
                            Log.Trace(this, String.Format("Omit not applicable menu \"{0}\"", Name));
                        }
                        else
                        {
                            // Once all four of these are handled together with Flags, the status
                            // reaches AllDataFields.
                            addFieldForReading(EDDMenuDataFields.Items, _EDDMenuObject.Items);
                            addFieldForReading(EDDMenuDataFields.Label, _EDDMenuObject.Label);
                            addFieldForReading(EDDMenuDataFields.Validity, _EDDMenuObject.Validity);
                            addFieldForReading(EDDMenuDataFields.Style, _EDDMenuObject.Style);
                            _ReadingState = EDDMenuReadingState.IsPrintableEvaluationCompleted;
                        }
                        
                        break;
                    }
                    case EDDMenuDataFields.Validity:
                    {
                    	if(!mustHandleReadingError) DbC.Assert(this, (readResponseData.Value is CoDIA.BasicDataTypes.BooleanValue), "It is expected that received Validity field must be of the BooleanValue type.");
                    	CoDIA.BasicDataTypes.BooleanValue dataValue;
                    	// A failed Validity read counts as false instead of leaving the field
                    	// unset, so IsValid stays usable.
                    	if (mustHandleReadingError)
                    	{
	                    	dataValue = new CoDIA.BasicDataTypes.BooleanValue(false);
                    	}
                    	else
                    	{
							dataValue = (readResponseData.Value as CoDIA.BasicDataTypes.BooleanValue);
						}
                    	
                        _Validity = dataValue;
                        break;
                    }
                    case EDDMenuDataFields.Style:
                    {
                    	if(!mustHandleReadingError) DbC.Assert(this, (readResponseData.Value is CoDIA.Extension.EDDDataTypes.EDDMenuStyle), "It is expected that received Style field must be of the EDDMenuStyle type.");
                    	CoDIA.Extension.EDDDataTypes.EDDMenuStyle dataValue;
                    	// A failed Style read yields a new, default EDDMenuStyle.
                    	if (mustHandleReadingError)
                    	{
	                    	dataValue = new CoDIA.Extension.EDDDataTypes.EDDMenuStyle();
                    	}
                    	else
                    	{
							dataValue = (readResponseData.Value as CoDIA.Extension.EDDDataTypes.EDDMenuStyle);
						}
						
                        _Style = dataValue;
                        break;
                    }
                    case EDDMenuDataFields.Items:
                    {
                    	// On error an empty MenuItemsList replaces the value, so no child
                    	// references are added and _IsPrintableFlags comes from the empty list.
                    	if(!mustHandleReadingError) DbC.Assert(this, (paramValue is CoDIA.Extension.EDDDataTypes.List.MenuItemsList), "It is expected that received Items field must be of the MenuItemsList type.");
                    	else
                    	{
	                    	paramValue = new CoDIA.Extension.EDDDataTypes.List.MenuItemsList();
                    	}
                        CoDIA.Extension.EDDDataTypes.List.MenuItemsList menuItemsList = (paramValue as CoDIA.Extension.EDDDataTypes.List.MenuItemsList);
                        _IsPrintableFlags = menuItemsList.GetIsPrintableFlags();
                        
                        CoDIA.Extension.EDDDataTypes.ListItem.MenuListItem[] curMenuItemsList = menuItemsList.GetCompleteList();
                        bool[] isValidArr = menuItemsList.GetValidities();
                        bool[] printableArr = menuItemsList.GetIsPrintableFlags();
                        // The loop indexes isValidArr and printableArr with the same i as the item
                        // list, so both arrays must be at least as long as that list.
                        for (int i = 0; i < curMenuItemsList.Length; i++)
                        {
                            var curEDDMenuItem = curMenuItemsList[i];
                            // A null entry is logged and recorded but not added, and the loop goes
                            // on with the next index.
                            if (curEDDMenuItem == default(CoDIA.Extension.EDDDataTypes.ListItem.MenuListItem))
                            {
                                Log.Error(this, String.Format("Unknown item found in MenuListItem {0} at index {1}", menuItemsList, i));
                                _ErrorRecorder.RecordError(String.Format("Unknown item found in MenuListItem {0} at index {1}", menuItemsList, i));

                            }
                            else if (isValidArr[i] && printableArr[i])
                            {
                                // Submenus and parameters become child references by name unless
                                // their attributes carry the Secured bit.
                                if (curEDDMenuItem is CoDIA.Extension.EDDDataTypes.ListItem.MenuMenuListItem || curEDDMenuItem is CoDIA.Extension.EDDDataTypes.ListItem.ParameterMenuListItem)
                                {
                                    var curEDDMenuListMenuField = (curEDDMenuItem as CoDIA.Extension.EDDDataTypes.ListItem.ComplexMenuListItem);
                                    var attributes = curEDDMenuListMenuField.Attributes;
                                    if ((attributes & CoDIA.Extension.EDDDataTypes.ListItem.MenuListItemAttribute.Secured) == 0)
                                    {
                                        AddChildDataReference(new CoDIA.Services.Application.DataAccess.DataReference(curEDDMenuListMenuField.Name, 0));
                                    }
                                }
                                // String entries become a reference built from their localized
                                // text. They additionally pass IsItemPrintable, which range-checks
                                // i against _IsPrintableFlags.
                                if (curEDDMenuItem is CoDIA.Extension.EDDDataTypes.ListItem.StringMenuListItem && IsItemPrintable(i))
                                {
                                    var curEDDStringUsage = (curEDDMenuItem as CoDIA.Extension.EDDDataTypes.ListItem.StringMenuListItem);
                                    AddChildDataReference(new CoDIA.Services.Application.DataAccess.DataReference(new CoDIA.BasicDataTypes.DataObjectReferenceValue(_ResourceManager.GetString(curEDDStringUsage.Text)), 1));
                                }
                            }
                        }
                        break;
                    }
                    case EDDMenuDataFields.Label:
                    {
                    	if(!mustHandleReadingError) DbC.Assert(this, (paramValue is CoDIA.BasicDataTypes.LocalizedStringValue), "It is expected that received Label field must be of the LocalizedStringValue type.");
						// When no localized string is received, the label stays unset, so Label
						// gives an empty string.
						CoDIA.BasicDataTypes.LocalizedStringValue localizedString = (paramValue as CoDIA.BasicDataTypes.LocalizedStringValue);
                        if (localizedString != null)
                        {
                            _Label = _ResourceManager.GetString(localizedString.Value);
                        }
                        break;
                    }
                    // The Require above already admits only the five named fields.
                    default :
                    {
                        DbC.Fail(this, "Unknown data field found.");
                        break;
                    }
	            }
            	// Runs for every handled response, including failed ones, so a read error still
            	// counts its field toward AllDataFields.
            	removeFieldForReading(curDataField, clientReference);
            }
            
            // Runs after every response once Ready is reached, including the not-applicable case
            // where only Flags was read.
            if (_ReadingState == EDDMenuReadingState.Ready)
            {
            	SetReadyState();            	
            }
        } 	
    	#endregion
    	
    	
    	#region EDDMenuDataItem Properties
    	
    	/// <summary>
    	/// Fails its Require until the Validity response has been handled; a failed read gives
    	/// false.
    	/// </summary>
    	public bool IsValid
    	{
    		get
    		{
				DbC.Require(this, (_Validity != default(CoDIA.BasicDataTypes.BooleanValue)), "The Validity data field was not initialized yet.");
				return _Validity.Value;
			}
		}
		
		/// <summary>
		/// Returns the style's boxed value when it is a string, and null otherwise.
		/// </summary>
		public String Style
		{
			get
			{
				return (_Style as CoDIA.BasicDataTypes.CoDIAValue).BoxedValue as String;
			}
		}
		
		public String Label
		{
			get
			{
				String label = String.Empty;
				if (_Label != null)
				{
					label = _Label;
				}
				return label;
			}
		}
        #endregion
        
        
		#region Static definitions
		/// <summary>
		/// Each field is one bit so that fields can be OR-ed into _DataFieldsReadyStatus;
		/// AllDataFields is 1+2+4+8+16 = 31. A new field needs both a new bit and a matching
		/// AllDataFields.
		/// </summary>
		[Flags]
		private enum EDDMenuDataFields : int
		{
			None = 0,
			Items = 1,
			Label = 2,
			Flags = 4,
			Validity = 8,
			Style = 16,
			AllDataFields = 31,
		}
		
		/// <summary>
		/// Moves from Nothing to IsPrintableEvaluationCompleted after an applicable Flags response,
		/// or straight to Ready for a not-applicable menu. Ready is also reached once all fields
		/// are in.
		/// </summary>
		private enum EDDMenuReadingState : int
		{
			Nothing = 0,
			IsPrintableEvaluationCompleted = 1,
			Ready = 2,
		}
		#endregion
    }
    #endregion
    
    #endregion
}
