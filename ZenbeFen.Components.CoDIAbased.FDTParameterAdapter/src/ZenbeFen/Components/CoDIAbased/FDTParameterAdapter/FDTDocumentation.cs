/*
 * Builds an XML documentation tree for an EDD menu. The entry Sequence_GetDocumentation(templates,
 * key) sets data access offline, freezes it, reads the root menu and hands its filtered submenus
 * and parameters to a recursive menu sequence that shares one Stack. Each level pushes a
 * VarAttributes array and recurses into visible items. The level with nothing left to descend into
 * runs the variable sequence, which fills Doc for every stacked array. Levels unwind, building
 * FDTMenuParameters and popping their arrays. The entry then sends a rollback and a Root document.
 * Each sequence is a coroutine resumed by ExecutionPosition.
 */
using System;
using System.Collections;

using System.Reflection;

using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Localization;
using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.Text.xml.TemplateBasedXmlBuilder;
using CoDIA.BasicDataTypes.Strings;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.DataTypes;
using CoDIA.Extension.EDDDataTypes.List;
using CoDIA.Extension.EDDDataTypes.ListItem;
using CoDIA.Extension.EDDDataTypes.Utilities;
using CoDIA.Extension.EDDDataTypes.VariableType;
using CoDIA.Extension.EDDDataTypes;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Application.DataAccess.DataAccessService.Utilities;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Application.DataAccess.ResolveService;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;
using CoDIA.Services.Application.View;
using CoDIA.Services.Implementation;

using String = System.String;
using ReadDataObjectsResponse = CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData.ReadDataObjectsResponse;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter {
    /// <summary>
    /// Abstract service: derived classes supply data access, the Check filter and the two
    /// notification callbacks. The constructor's port supplies the resource manager and the two
    /// inch unit strings.
    /// </summary>
    [Serializable]
    public abstract class FDTDocumentation : ServiceBase {
        /// <summary>
        /// Resource group passed as the first argument to every keyed Resources.GetString call in
        /// this class, together with a key, an identifier, an English text and Meta.
        /// </summary>
        private const String Local     = "FDTParameterAdapter";
        private const String Meta      = "See resource file (FDTParameterAdapter.resx) for meta information";

        /// <summary>
        /// Tags passed as the second argument of each DataReference, one per kind of object read:
        /// ROOT for the entry key, VARIABLE and MENU for item names, the 1x values for menu parts
        /// and the 2x values for variable parts. Nothing in this class branches on them after the
        /// read.
        /// </summary>
        private const int    ROOT           = 0;
        private const int    VARIABLE       = 1;
        private const int    MENU           = 2;
        private const int    MENULABEL      = 10;
        private const int    MENUDESC       = 11;
        private const int    MENUITEMS      = 12;
        private const int    MENUVALID      = 13;
        private const int    TYPE           = 20;
        private const int    LABEL          = 21;
        private const int    DESC           = 22;
        private const int    UNIT           = 23;
        private const int    VALID          = 24;
        private const int    VALUE          = 25;
        private const int    ENUM           = 26;
        private const int    RANGE          = 27;
        private const int    DISPLAY_FORMAT = 28;

        /// <summary>
        /// Per-parameter state. The menu sequence sets Key, Edd and Type. The variable sequence
        /// fills ValFlags, Label, Help, Unit, Val, the enum lists, Range, DisplayFormat and finally
        /// Doc. A null Doc drops the parameter from its menu, while an error record keeps it with
        /// the status "error".
        /// </summary>
        internal class VarAttributes {
            /// <summary>
            /// Name reference from the parameter menu item; appended to the error label when no
            /// variable resolved for it.
            /// </summary>
            public DataObjectReferenceValue Key;

            /// <summary>
            /// Resolved variable, or null when the name did not resolve; the variable sequence then
            /// writes an error record without issuing any read.
            /// </summary>
            public EDDVariable              Edd;

            public LocalizedStringValue     Label;
            public LocalizedStringValue     Help;

            /// <summary>
            /// Read with the TYPE tag in the menu sequence and null for an unresolved name; decides
            /// IsEnum, IsArithmetic, Schema and Basetype.
            /// </summary>
            public EDDVariableType          Type;
            /// <summary>
            /// Holds the unit as read; the public Unit property may hide it for inch values, while
            /// GetValue checks _Unit directly so inch formatting still applies.
            /// </summary>
            LocalizedStringValue            _Unit;

            public CoDIAValue               Val;
            /// <summary>
            /// Set first from the VALID read, then replaced by the flags that come with the value
            /// in the details read.
            /// </summary>
            public DataObjectFlagsValue     ValFlags;

            /// <summary>
            /// Result for this parameter: an error record, null when not printable, or the output
            /// of CreateDocumentation.
            /// </summary>
            public FDTVariableParameters    Doc;

            /// <summary>
            /// The variable sequence sets at most one of these two lists, chosen by the kind of
            /// element read for ENUM; both stay null for non-enum types or an element of another
            /// kind.
            /// </summary>
            public IBitEnumItemsList        BitEnumList;
            public IEnumItemsList           EnumList;
            public NumericRangeCollectionValue Range;
            public StringValue              DisplayFormat;

            /// <summary>
            /// Unit texts from the port; a value gets inch formatting only when its unit text
            /// equals one of them exactly.
            /// </summary>
            string _inch8;
            string _inch16;

            /// <summary>
            /// Only identity and type are known here; all other fields are filled later by the
            /// variable sequence. edd and type are null for an unresolved name.
            /// </summary>
            public VarAttributes(
                DataObjectReferenceValue key,
                EDDVariable              edd,
                EDDVariableType          type,
                string                   inch8,
                string                   inch16) {
                Key  = key;
                Edd  = edd;
                Type = type;

                _inch8  = inch8;
                _inch16 = inch16;
            }

            /// <summary>
            /// Reference held in the variable's Value, used as the node text of the record; null
            /// without Edd, so the callers that print Node.ToString() run only after Edd was found
            /// non-null.
            /// </summary>
            public DataObjectReferenceValue Node {
                get {
                    // compatibly to CF1.0
                    if (Edd == null) {
                        return null;
                    }
                    else {
                        return Edd.Value;
                    }
                }
            }

            /// <summary>
            /// True only when the flags say printable, applicable and not invalid at the user
            /// level. ValFlags must be set before use; unlike IsDAWritable this does not test it
            /// for null.
            /// </summary>
            public bool                     IsPrintable {
                get   { return ValFlags.IsPrintable && !ValFlags.IsNotApplicable && !ValFlags.IsUserLevelValidityFalse; }
            }

            /// <summary>
            /// Type tests; Enum and Arithmetic below return Type cast to that kind, or null when it
            /// is another kind.
            /// </summary>
            public bool                     IsEnum            {
                get   { return Type is Enumeration; }
            }

            public bool                     IsArithmetic      {
                get   { return Type is Arithmetic; }
            }

            public Enumeration              Enum              {
                get   { return Type as Enumeration; }
            }

            public Arithmetic               Arithmetic        {
                get   { return Type as Arithmetic; }
            }

            bool IsDAWritable {
                get {
                    // ValFlags can be null
                    return ValFlags != null && ValFlags.IsDAWritable;
                }
            }

            /// <summary>
            /// The unit text is taken from LocalizedString.ToString here, because no resource
            /// manager is passed, whereas GetValue resolves it through the manager. Example: a
            /// FloatValue whose unit text equals _inch16 yields an empty unit, so
            /// CreateDocumentation emits no Unit document; an integer value with the same unit
            /// keeps it.
            /// </summary>
            public LocalizedStringValue Unit {
                get {
                    // the inch unit is already part of the printed value
                    LocalizedStringValue unit = _Unit;
                    if (_Unit != null && UseInchDisplayFormat(_Unit.Value, null, Val)) {
                        unit = new LocalizedStringValue(new UnlocalizedString());
                    }
                    return unit;
                }
                set { _Unit = value; }
            }

            /// <summary>
            /// Template name for the variant document. Enumerated and BitEnumerated fall back to
            /// the number template when their item list was not read. Other types give an empty
            /// name; if the builder then returns null, CreateDocumentation uses the display
            /// template.
            /// </summary>
            public String Schema {
                get {
                    if      (Type is    Arithmetic       ) return "Number.xml.host";
                    else if (Type is    CoDIA.Extension.EDDDataTypes.VariableType.String) return "String.xml.host";
                    else if (Type is    DateAbsolute     ) return "Time.xml.host";
                    else if (Type is    Enumerated       ) return EnumList != null ? "Enum.xml.host" : "Number.xml.host";
                    else if (Type is    BitEnumerated    ) return BitEnumList != null ? "Bit.xml.host" : "Number.xml.host";
                    else                                   return String.Empty;
                }
            }

            /// <summary>
            /// XML base type name, derived from Type by DataType.Xml.
            /// </summary>
            public string Basetype {
                get {
                    return DataType.Xml(Type);
                }
            }

            /// <summary>
            /// Size in bytes for the integer value kinds only: 4 for 32-bit, 2 for 16-bit, 1 for
            /// 8-bit. Floats, doubles, strings and a null Val all give 0.
            /// </summary>
            public uint ByteLength {
                get {
                    uint byteLength;
                    if      (Val is IU32DataType) byteLength = 4;
                    else if (Val is II32DataType) byteLength = 4;
                    else if (Val is IU16DataType) byteLength = 2;
                    else if (Val is II16DataType) byteLength = 2;
                    else if (Val is IU8DataType ) byteLength = 1;
                    else if (Val is II8DataType ) byteLength = 1;
                    else byteLength = 0;
                    return byteLength;
                }
            }

            /// <summary>
            /// True only when the unit text equals one of the two inch strings and the value is a
            /// FloatValue or DoubleValue.
            /// </summary>
            private bool UseInchDisplayFormat(LocalizedString unit, IResourceManager manager, CoDIAValue value) {
                // some devices return an inch unit for float variables. Workaround: such values
                // are printed in inch notation and the unit itself is suppressed.

                bool isInch = false;
                // With manager null the raw ToString text is compared, otherwise the text resolved
                // by manager.GetString.
                string unitString = manager != null ? manager.GetString(unit) : unit.ToString();
                if (unitString == _inch8 || unitString == _inch16) {
                    if (value is FloatValue || value is DoubleValue) {
                        isInch = true;
                    }
                }
                return isInch;
            }

            /// <summary>
            /// Converts a float or double to text with ValueHelper.PrintInch8 or PrintInch16,
            /// chosen by the resolved unit text. Other value kinds are logged and printed as their
            /// XML string. manager is dereferenced, so it must not be null.
            /// </summary>
            private string PrintInch(LocalizedString unit, IResourceManager manager, CoDIAValue value) {
                string displayValue = null;

                double val = 0;
                if (value is FloatValue) {
                    val = (value as FloatValue).Value;
                }
                else if (value is DoubleValue) {
                    val = (value as DoubleValue).Value;
                }
                else {
                    Log.Error(this, "FloatValue or DoubleValue expected: " + value);
                    displayValue = value.ToXmlString();
                }

                // A null displayValue means a number was extracted. GetValue calls this only after
                // UseInchDisplayFormat matched with the same manager, so the DbC.Fail branch is
                // reached only if the two lookups disagree.
                if (displayValue == null) {
                    String unitString = manager.GetString(unit);
                    if (unitString == _inch8) {
                        displayValue = ValueHelper.PrintInch8(val);
                    }
                    else if (unitString == _inch16) {
                        displayValue = ValueHelper.PrintInch16(val);
                    }
                    else {
                        DbC.Fail(this, "Unkown unit for inch: " + unitString);
                    }
                }

                return displayValue;
            }

            /// <summary>
            /// Display text for the value, by first match: enum text, bit-enum text, a fixed mask
            /// for Password types, inch notation, the printf display format, else the XML string
            /// unescaped to plain text.
            /// </summary>
            public String GetValue(IResourceManager manager) {
                String value = "";

                if (EnumList     != null) {
                    // if EnumList and Val do not fit, an exception will be thrown
                    value = new EDDEnumeration(EnumList, manager).Evaluate(Val);
                }
                else if (BitEnumList != null) {
                    // if BitEnumList and Val do not fit, an exception will be thrown
                    value = new EDDBitEnumeration(BitEnumList, manager).Evaluate(Val);
                }
                else if (Type.Value == typeof(Password)) {
                    // treat password contents confidential
                    value = "****";
                }
                else if (_Unit != null && UseInchDisplayFormat(_Unit.Value, manager, Val)) {
                    // Uses _Unit rather than Unit, since the Unit getter blanks the unit in
                    // exactly this case.
                    value = PrintInch(_Unit.Value, manager, Val);
                }
                else if (DisplayFormat != null) {
                    // Do not use ValueHelper.AnsiPrintf directly, because in contrast to Enumeration and BitEnumeration any exception thrown by BoxedValue is caught in AnsiPrintf !
                    if (DisplayFormat.Value != String.Empty) {
                        // Example: a device format of "8.3f" becomes "%8.3f", and SinglePrintf
                        // then formats Val.BoxedValue with it. The Substring call is reached only
                        // for a non-empty format.
                        string displayFormat = DisplayFormat.Value;
                        // some devices return "8.3f" instead of "%8.3f" as display format
                        if (displayFormat.Substring(0,1) != "%") {
                            displayFormat = "%" + displayFormat;
                        }
                        value = CoDIA.Infrastructure.Text.AnsiCFormatCompatible.SinglePrintf(displayFormat, Val.BoxedValue);
                    }
                    else {
                        // An empty display format gives the same plain text as no format at all.
                        value = Val.ToXmlString();
                        value = CoDIA.Infrastructure.Text.Xml.UnescapeFromXMLAttributeValue(value);
                    }
                }
                else {
                    // ToXmlString yields text escaped for an XML attribute; unescaping gives
                    // readable text, and GetVariantValue escapes it again where it goes into XML.
                    value = Val.ToXmlString();
                    value = CoDIA.Infrastructure.Text.Xml.UnescapeFromXMLAttributeValue(value);
                }

                return value;
            }
            
            /// <summary>
            /// Value for the variant document. Enum and bit-enum values become Entry template
            /// documents built by the XML evaluators; all other values become the escaped GetValue
            /// text.
            /// </summary>
            public String GetVariantValue(IResourceManager manager, XMLDocumentBuilder builder) {
                if (EnumList != null)
                    return new EDDEnumerationXml(EnumList, manager, builder).Evaluate(Val,     "Entry.xml.host");
                else if (BitEnumList != null)
                    return new EDDBitEnumerationXml(BitEnumList, manager, builder).Evaluate(Val, "Entry.xml.host");
                else
                    return CoDIA.Infrastructure.Text.Xml.EscapeForXMLAttributeValue(GetValue(manager));
            }

            /// <summary>
            /// Lists every entry of the enum or bit-enum as an Entry document; null when neither
            /// list was read. If both were set the bit-enum list would win, but the variable
            /// sequence sets at most one.
            /// </summary>
            public XMLDocument[] GetAvailableValues(IResourceManager manager, XMLDocumentBuilder builder) {
                XMLDocument[] list = null;

                if (EnumList != null)
                    list = new EDDEnumerationXml(EnumList, manager, builder).List(builder, "Entry.xml.host");
                if (BitEnumList != null)
                    list = new EDDBitEnumerationXml(BitEnumList, manager, builder).List(builder, "Entry.xml.host");

                if (list != null) {
                    // no element of the list should be null
                    DbC.RequireParameterNotNull(this, (Object[]) list);
                }

                return list;
            }

            /// <summary>
            /// Display format as an XML string, or empty when none was read, as for every
            /// non-arithmetic type.
            /// </summary>
            public String GetDisplayFormat() {
                if (DisplayFormat != null)
                    return DisplayFormat.ToXmlString();
                else
                    return String.Empty;
            }

            /// <summary>
            /// Assembles the record: an optional Unit document, one Range document per numeric
            /// range, the display text and a variant document from the Schema template. Label, Help
            /// and Edd must be set, since their values are dereferenced.
            /// </summary>
            public FDTVariableParameters CreateDocumentation(XMLDocumentBuilder builder, IResourceManager resources) {
                // No Unit document is made when the unit is missing or empty, which includes the
                // inch case where the Unit getter blanks it.
                XMLDocument unit = (Unit == null) ? null : (Unit.Value.IsEmpty() ? null : builder.GetDocument("Unit.xml.host", new FDTUnitParameters(resources.GetString(Unit.Value))));

                XMLDocument[] list = null;

                // Ranges keep their read order and index advances once per range, so list holds
                // one Range document per element of Range.
                if (Range != null) {
                    list = new XMLDocument[Range.Length];
                    int index = 0;
                    foreach (NumericRange range in Range) {
                        String min = GetRangeValue(range.Min);
                        String max = GetRangeValue(range.Max);

                        list[index++] = builder.GetDocument("Range.xml.host", new FDTRangeParameters(min, max));
                    }
                }

                // The plain text is computed once because both the display fallback and the final
                // record use it, while the variant document takes the escaped or entry form.
                String value = GetValue(resources);
                XMLDocument doc = builder.GetDocument(Schema, new FDTVariantParameters(Basetype, ByteLength, GetVariantValue(resources, builder), GetDisplayFormat(), GetAvailableValues(resources, builder)));
                // When the builder returns no document for the Schema template, the plain text is
                // wrapped in the Display template instead.
                if (doc == null)
                {
                    doc = builder.GetDocument("Display.xml.host", new FDTDisplayParameters(value));
                }

                // StatusFlag.Xml turns IsPrintable into the status text; error records elsewhere
                // put the literal "error" in this slot. The last argument is IsDAWritable, false
                // when no flags were read.
                return new FDTVariableParameters(resources.GetString(Label.Value),
                                                 resources.GetString(Help.Value),
                                                 Node.ToString(),
                                                 StatusFlag.Xml(IsPrintable),
                                                 value,
                                                 doc,
                                                 unit,
                                                 list,
                                                 IsDAWritable);
            }

            /// <summary>
            /// Turns a range bound into text. Infinite bounds, written "INF" or "-INF" by
            /// ToXmlString, become the largest or smallest finite double or float, with any comma
            /// turned into a point so a culture that writes 1,5 still yields 1.5. Infinite bounds
            /// of other types throw the prepared CoDIAException; finite bounds pass through
            /// unchanged.
            /// </summary>
            private static string GetRangeValue(NumericType range) {
                CoDIAException exDbC = new CoDIAException("Transforming INF for GetDocumentation failed because range value type is not supported. Only DoubleValue and FloatValue are currently supported.");

                string val = range.ToXmlString();
                if      (val == "INF"  ) {
                    if      (range is DoubleValue) val = double.MaxValue.ToString().Replace(',', '.');
                    else if (range is FloatValue ) val = float.MaxValue.ToString().Replace(',', '.');
                    else                           throw exDbC;
                }
                else if (val == "-INF") {
                    if      (range is DoubleValue) val = double.MinValue.ToString().Replace(',', '.');
                    else if (range is FloatValue ) val = float.MinValue.ToString().Replace(',', '.');
                    else                           throw exDbC;
                }
                return val;
            }

        }

        /// <summary>
        /// Resource manager of the port; resolves labels, help texts and units, and the keyed
        /// messages used in error records.
        /// </summary>
        protected IResourceManager      Resources {
            get { return _Port.ResourceManager; }
        }

        /// <summary>
        /// Single-stage coroutine: issues one ReadDataObjectsRequest and sets the sequence result
        /// to the response code and data objects. Callers read the objects back through
        /// ReadDataObjectsArray in the order in which they added their references.
        /// </summary>
        private void Sequence_ReadDataObjects_Impl_7936a388(
            SequenceContext              context,
            FunctionInstanceHandle       handle,
            DataReference[]              reference) {
            ReadDataObjectsResponse response=null;
            // A position below zero means the sequence never started; a position above one falls
            // through to ExecutionFinishedException at the end.
            if (context.ExecutionPosition<0) {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState=SequenceContext.SequenceExecutionState.Calculating;
            // On re-entry, the response slot pushed before the wait is popped to keep the object
            // stack balanced; its value is then replaced from ExecutionResult.
            if(context.ExecutionPosition!=0) {
                response=(ReadDataObjectsResponse)context.PopObject();
            }
            if(context.ExecutionPosition<=1) {
                if(context.ExecutionPosition<1) {
                    DataAccess.ReadDataObjectsRequest(context.RequestIdentifier,(reference));
                    context.Yield();
                    // When WaitForResponse asks to wait, the response slot and both arguments are
                    // saved and the method returns, to be re-entered at position 1. Otherwise
                    // BreakAfterYield is set and the response is handled at once.
                    if(context.WaitForResponse(1)) {
                        context.PushObject(response);
                        context.SequenceParameters[0]=handle;
                        context.SequenceParameters[1]=reference;
                        return;
                    }
                    context.BreakAfterYield=true;
                }
                response=context.ExecutionResult.Result as ReadDataObjectsResponse;
                // The response code becomes this sequence's result, so the calling sequence tests
                // the outcome of the read through its own ExecutionResult.
                context.SetSequenceResult(response.ResponseCode,response.DataObjects);
                context.ExecutionState=SequenceContext.SequenceExecutionState.Calculated;
                return;
            }
            throw new ExecutionFinishedException();
        }

        [SequenceImplementationFound]
        private void Sequence_ReadDataObjects_Proxy_7936a388(SequenceContext context) {
            object[] parameter=context.SequenceParameters;
            Sequence_ReadDataObjects_Impl_7936a388(
                context,
                (FunctionInstanceHandle)parameter[0],
                (DataReference[])parameter[1]
            );
        }

        /// <summary>
        /// Starts a read as a child sequence. A null context gets a fresh SequenceContext and a
        /// disposed one is rejected. The proxy delegate is attached before
        /// CoRoutine.ExecuteSequence runs it with the arguments.
        /// </summary>
        private void Sequence_ReadDataObjects(
            SequenceContext              context,
            FunctionInstanceHandle       handle,
            DataReference[]              reference) {
            SequenceFunction function=new SequenceFunction(Sequence_ReadDataObjects_Proxy_7936a388);
            if(context==null) {
                context=new SequenceContext();
            }
            else if(context.IsDisposed()) {
                throw new ObjectDisposedException("SequenceContext" , "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction=function;
            CoRoutine.ExecuteSequence(context,handle,reference);
        }

        /// <summary>
        /// Receives the final outcome: Success with the Root document, or a
        /// FunctionExecutionCanceledException with an error Root document.
        /// </summary>
        protected abstract void DocumentNotification(CoDIAException success, FunctionInstanceHandle handle, XMLDocument document);

        /// <summary>
        /// Progress as mul out of div, where div is the total number of VarAttributes on the stack
        /// and mul counts the entries handled so far, starting at 0.
        /// </summary>
        protected abstract void ProgressNotification(FunctionInstanceHandle handle, uint mul, uint div);

        /// <summary>
        /// Walks every VarAttributes array on the shared stack and fills each entry's Doc with two
        /// reads: validity flags, then label, help, unit, value and type-specific data. Results are
        /// written into the stacked objects, so the sequence returns only a code and empty arrays.
        /// A disconnected read ends the walk with AbortProcessingException.
        /// </summary>
        private void Sequence_GetDocumentation_Impl_a589e109(
            SequenceContext              context,
            FunctionInstanceHandle       handle,
            XMLDocumentBuilder           builder,
            Stack                        stack) {
            long next=0;
            VarAttributes[] var=null;
            CoDIAException result=null;
            bool abort=false;
            uint value=0;
            IEnumerator enumerator=null;
            VarAttributes[] array=null;
            VarAttributes att=null;
            EDDVariable parameter=null;
            System.Collections.ArrayList references=null;
            ReadDataObjectsArray read=null;
            ReadDataObjectsEnumerator values=null;
            IEnumerator countEnumerator=null;
            IDisposable disposable=null;
            int i=0;
            int position;
            if(context.ExecutionPosition<0) {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState=SequenceContext.SequenceExecutionState.Calculating;
            if(context.ExecutionPosition!=0) {
                // Locals are popped in reverse of the push order used before each wait (next,
                // result, value, enumerator, array, i, att, parameter); both lists must stay
                // mirrored.
                parameter=(EDDVariable)context.PopObject();
                att=(VarAttributes)context.PopObject();
                i=(int)context.PopObject();
                array=(VarAttributes[])context.PopObject();
                enumerator=(IEnumerator)context.PopObject();
                value=(uint)context.PopObject();
                result=(CoDIAException)context.PopObject();
                next=(long)context.PopObject();
            }
            // Stages: 0 starts the walk or moves to the next entry, 1 resumes after the flags
            // read, 2 resumes after the details read.
            if(context.ExecutionPosition>2) {
                throw new ExecutionFinishedException();
            }
            position=context.ExecutionPosition;
            // Counts all entries first so progress has a total. Example: arrays of 2, 5 and 1
            // entries give next = 8, and mul runs from 0 to 7 when every entry reports.
            if(position==0) {
                next=0;
                countEnumerator=stack.GetEnumerator();
                try {
                    while(countEnumerator.MoveNext()) {
                        var=(VarAttributes[])countEnumerator.Current;
                        next+=var.Length;
                    }
                }
                finally {
                    disposable=countEnumerator as IDisposable;
                    disposable?.Dispose();
                }
                result=CoDIAException.Success;
                abort=false;
                value=0;
                // A Stack enumerates from the last pushed array, so the parameters of the deepest
                // menu level are handled first.
                enumerator=stack.GetEnumerator();
            }
            // On re-entry position is 1 or 2, which skips MoveNext so the restored enumerator
            // stays on the same array; the restored i keeps the for loop on the interrupted entry.
            while(!abort&&(position!=0||enumerator.MoveNext())) {
                if(position==0) {
                    array=(enumerator.Current as VarAttributes[]);
                    i=0;
                }
                for(; i<array.Length; i++) {
                    if(position==0) {
                        att=array[i];
                        // An unresolved variable gets an error record with the key in its label
                        // and NONE as value and display, and no read is issued. This path goes to
                        // the next entry without calling ProgressNotification.
                        if(att.Edd==null) {
                            att.Doc=new FDTVariableParameters(
                                Resources.GetString(Local , "NoVariable" , "325e7535-85f6-4847-81f9-8dd16c08a708" , "NO DATA FOUND FOR VARIABLE KEY: " , Meta)+att.Key,
                                Resources.GetString(Local , "VariableMissing" , "785234bb-e365-4a54-85f4-bf2b691194c5" , "Unresolved variable link" , Meta),
                                null,
                                "error",
                                Resources.GetString(Local , "NoValue" , "b54d7a05-a14f-4061-8e57-52b1d38fe2ee" , "NONE" , Meta),
                                builder.GetDocument("Display.xml.host" , new FDTDisplayParameters(Resources.GetString(Local , "NoValue" , "a61c1349-4a05-4c8f-af95-03a9e5c0706e" , "NONE" , Meta))),
                                null,
                                null,
                                null);
                            continue;
                        }
                        parameter=att.Edd;
                        references=new System.Collections.ArrayList();
                        // First read, flags only, so non-printable variables are skipped before
                        // their details are fetched.
                        references.Add(new DataReference(parameter.Flags,VALID));
                        Sequence_ReadDataObjects(new SequenceContext(context),handle,(references.ToArray(typeof(DataReference)) as DataReference[]));
                        context.Yield();
                        // On a wait, all loop state and the three arguments are saved so the walk
                        // resumes at stage 1 on the same entry.
                        if(context.WaitForResponse(1)) {
                            context.PushObject(next);
                            context.PushObject(result);
                            context.PushObject(value);
                            context.PushObject(enumerator);
                            context.PushObject(array);
                            context.PushObject(i);
                            context.PushObject(att);
                            context.PushObject(parameter);
                            context.SequenceParameters[0]=handle;
                            context.SequenceParameters[1]=builder;
                            context.SequenceParameters[2]=stack;
                            return;
                        }
                        context.BreakAfterYield=true;
                        // When no wait was needed, the code below handles the response just as a
                        // resumed stage 1 would.
                        position=1;
                    }
                    if(position==1) {
                        if(context.ExecutionResult.IsSuccessful()) {
                            read=new ReadDataObjectsArray(context);
                            values=read.GetElements();
                            // The flags are the single element of the response.
                            att.ValFlags=(values.Next() as DataObjectFlagsValue);
                        }
                        else {
                            // A disconnected device ends the whole walk: break leaves the for loop
                            // and !abort ends the while loop. Any other read error only marks this
                            // entry with an error record, reports progress and moves on.
                            abort=isAbortGetDocumentationCriteria(context.ExecutionResult);
                            if(abort) {
                                result=new ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.ProvidedService.AbortProcessingException();
                                break;
                            }
                            att.Doc=new FDTVariableParameters(
                                Resources.GetString(Local , "ReadError" , "fbda0096-69f4-4818-b73b-357c08f729fc" , "READ ERROR ON VARIABLE NODE: " , Meta)+att.Node,
                                context.ExecutionResult.Result.ResponseCode.ToString(),
                                att.Node.ToString(),
                                "error",
                                Resources.GetString(Local , "NoValue" , "5337d791-7587-4e61-82f9-cbc93bd78605" , "NONE" , Meta),
                                builder.GetDocument("Display.xml.host" , new FDTDisplayParameters(Resources.GetString(Local , "NoValue" , "2b478244-c091-4f79-a761-6781e1b75e9a" , "NONE" , Meta))),
                                null,
                                null,
                                null);
                            ProgressNotification(handle,value++,(uint)next);
                            position=0;
                            continue;
                        }
                        // Non-printable variables get Doc null, so their menu leaves them out, and
                        // no details are read.
                        if(!att.IsPrintable) {
                            Log.Debug(this,"Parameter validity is false: "+(parameter.Value));
                            att.Doc=null;
                            ProgressNotification(handle,value++,(uint)next);
                            position=0;
                            continue;
                        }
                        // Second read; the order of these references fixes the order of the
                        // elements consumed below: label, help, unit, value, then either the enum
                        // list or the range and display format.
                        references=new System.Collections.ArrayList();
                        references.Add(new DataReference(parameter.Label,LABEL));
                        references.Add(new DataReference(parameter.Help,DESC));
                        references.Add(new DataReference(parameter.Unit,UNIT));
                        references.Add(new DataReference(parameter.Value,VALUE));
                        if(att.IsEnum) {
                            references.Add(new DataReference(att.Enum.EnumList,ENUM));
                        }
                        else if(att.IsArithmetic) {
                            references.Add(new DataReference(att.Arithmetic.RANGE,RANGE));
                            references.Add(new DataReference(att.Arithmetic.DISPLAY_FORMAT,DISPLAY_FORMAT));
                        }
                        Sequence_ReadDataObjects(new SequenceContext(context),handle,(references.ToArray(typeof(DataReference)) as DataReference[]));
                        context.Yield();
                        if(context.WaitForResponse(2)) {
                            context.PushObject(next);
                            context.PushObject(result);
                            context.PushObject(value);
                            context.PushObject(enumerator);
                            context.PushObject(array);
                            context.PushObject(i);
                            context.PushObject(att);
                            context.PushObject(parameter);
                            context.SequenceParameters[0]=handle;
                            context.SequenceParameters[1]=builder;
                            context.SequenceParameters[2]=stack;
                            return;
                        }
                        context.BreakAfterYield=true;
                    }
                    // Reached for stage 2, either after a resume or directly after the read.
                    if(context.ExecutionResult.IsSuccessful()) {
                        read=new ReadDataObjectsArray(context);
                        values=read.GetElements();
                        att.Label=(values.Next() as LocalizedStringValue);
                        att.Help=(values.Next() as LocalizedStringValue);
                        att.Unit=(values.Next() as LocalizedStringValue);
                        att.Val=values.Next();
                        // Flags of the value element replace the earlier VALID flags, so
                        // printability is checked again below with the newer state.
                        att.ValFlags=(values.Flags as DataObjectFlagsValue);
                        if(att.IsEnum) {
                            // The element after the value may be an ordinary or a bit enumeration
                            // list. Any other kind leaves both lists null, and GetValue then
                            // prints the value without item texts.
                            values.MoveNext();
                            if(values.Current is IEnumItemsList) {
                                att.EnumList=(values.Current as IEnumItemsList);
                            }
                            else if(values.Current is IBitEnumItemsList) {
                                att.BitEnumList=(values.Current as IBitEnumItemsList);
                            }
                        }
                        else if(att.IsArithmetic) {
                            att.Range=(values.Next() as NumericRangeCollectionValue);
                            att.DisplayFormat=(values.Next() as StringValue);
                        }
                        if(att.IsPrintable) {
                            // Only entries that pass the second printability check get a full
                            // record; the rest get Doc null.
                            att.Doc=att.CreateDocumentation(builder,Resources);
                        }
                        else {
                            att.Doc=null;
                        }
                    }
                    else {
                        // Same abort rule and error record as for the flags read; here the entry
                        // still falls through to the progress call below.
                        abort=isAbortGetDocumentationCriteria(context.ExecutionResult);
                        if(abort) {
                            result=new ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.ProvidedService.AbortProcessingException();
                            break;
                        }
                        att.Doc=new FDTVariableParameters(
                            Resources.GetString(Local , "ReadError" , "fbda0096-69f4-4818-b73b-357c08f729fc" , "READ ERROR ON VARIABLE NODE: " , Meta)+att.Node,
                            context.ExecutionResult.Result.ResponseCode.ToString(),
                            att.Node.ToString(),
                            "error",
                            Resources.GetString(Local , "NoValue" , "5337d791-7587-4e61-82f9-cbc93bd78605" , "NONE" , Meta),
                            builder.GetDocument("Display.xml.host" , new FDTDisplayParameters(Resources.GetString(Local , "NoValue" , "2b478244-c091-4f79-a761-6781e1b75e9a" , "NONE" , Meta))),
                            null,
                            null,
                            null);
                    }
                    // Each entry that reaches this point reports once; position is reset so the
                    // next iteration begins a fresh stage 0.
                    ProgressNotification(handle,value++,(uint)next);
                    position=0;
                }
            }
            // The empty arrays keep the two-slot result shape that the menu sequence reads in its
            // final stage.
            context.SetSequenceResult(result,new FDTMenuParameters[0],new VarAttributes[0]);
            context.ExecutionState=SequenceContext.SequenceExecutionState.Calculated;
        }

        [SequenceImplementationFound]
        private void Sequence_GetDocumentation_Proxy_a589e109(SequenceContext context) {
            object[] parameter=context.SequenceParameters;
            Sequence_GetDocumentation_Impl_a589e109(
                context,
                (FunctionInstanceHandle)parameter[0],
                (XMLDocumentBuilder)parameter[1],
                (Stack)parameter[2]
            );
        }

        /// <summary>
        /// Entry for the variable walk; same context handling as the other starters.
        /// </summary>
        internal void Sequence_GetDocumentation(
            SequenceContext              context,
            FunctionInstanceHandle       handle,
            XMLDocumentBuilder           builder,
            Stack                        stack) {
            SequenceFunction function=new SequenceFunction(Sequence_GetDocumentation_Proxy_a589e109);
            if(context==null) {
                context=new SequenceContext();
            }
            else if(context.IsDisposed()) {
                throw new ObjectDisposedException("SequenceContext" , "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction=function;
            CoRoutine.ExecuteSequence(context,handle,builder,stack);
        }

        /// <summary>
        /// Supplied by the derived class; receives the read, access mode, freeze and rollback
        /// requests.
        /// </summary>
        protected abstract IDataAccessServer DataAccess {
            get;
        }

        protected abstract IBaseSubscriptionServer BaseSubscription {
            get;
        }

        /// <summary>
        /// Filter applied to menu items before they are documented. Gathering and matching both
        /// call it, and must get the same answers, or results are paired with the wrong items.
        /// </summary>
        protected abstract bool Check(MenuListItem item);

        /// <summary>
        /// Handles one menu level. It reads the named parameters and menus, then their types and
        /// the menus' items, flags, label and help. It pushes this level's VarAttributes and
        /// recurses into the visible items of all these menus at once. After the child returns, it
        /// builds one FDTMenuParameters per menu and returns them with this level's popped array.
        /// </summary>
        private void Sequence_GetDocumentation_Impl_d9f9856f(
            SequenceContext              context,
            FunctionInstanceHandle       handle,
            XMLDocumentBuilder           builder,
            Stack                        stack,
            MenuMenuListItem[]           elements,
            ParameterMenuListItem[]      parameters) {
            CoDIAException result=null;
            System.Collections.ArrayList references=null;
            EDDVariable[] variables=null;
            EDDMenu[] menus=null;
            ReadDataObjectsEnumerator objects=null;
            ReadDataObjectsArray read=null;
            ReadDataObjectsEnumerator values=null;
            VarAttributes[] attributes=null;
            System.Collections.ArrayList subMenus=null;
            System.Collections.ArrayList subParameters=null;
            ReadDataObjectsEnumerator items=null;
            MenuItemsList itemsList=null;
            DataObjectFlagsValue flags=null;
            MenuListItem listItem=null;
            IEnumerator menuResults=null;
            IEnumerator parameterResults=null;
            FDTMenuParameters[] menuParameters=null;
            LocalizedStringValue label=null;
            LocalizedStringValue help=null;
            System.Collections.ArrayList documents=null;
            XMLDocumentParameters menuParameter=null;
            VarAttributes atts=null;
            IEnumerator itemEnumerator=null;
            IDisposable disposable=null;
            int position;
            if(context.ExecutionPosition<0) {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState=SequenceContext.SequenceExecutionState.Calculating;
            if(context.ExecutionPosition!=0) {
                // Pops mirror the push order result, variables, menus, values used before each
                // wait.
                values=(ReadDataObjectsEnumerator)context.PopObject();
                menus=(EDDMenu[])context.PopObject();
                variables=(EDDVariable[])context.PopObject();
                result=(CoDIAException)context.PopObject();
            }
            if(context.ExecutionPosition>3) {
                throw new ExecutionFinishedException();
            }
            // Stages: 0 reads the names, 1 reads details, 2 builds attributes and recurses, 3
            // assembles the menu documents.
            position=context.ExecutionPosition;
            if(position==0) {
                result=CoDIAException.Success;
                references=new System.Collections.ArrayList();
                // Parameters are referenced before menus, so the response holds all variables
                // first, then all menus, each in argument order.
                for(int index=0; index<parameters.Length; index++) {
                    references.Add(new DataReference(parameters[index].Name,VARIABLE));
                }
                for(int index=0; index<elements.Length; index++) {
                    references.Add(new DataReference(elements[index].Name,MENU));
                }
                Sequence_ReadDataObjects(new SequenceContext(context),handle,(references.ToArray(typeof(DataReference)) as DataReference[]));
                context.Yield();
                if(context.WaitForResponse(1)) {
                    context.PushObject(result);
                    context.PushObject(variables);
                    context.PushObject(menus);
                    context.PushObject(values);
                    context.SequenceParameters[0]=handle;
                    context.SequenceParameters[1]=builder;
                    context.SequenceParameters[2]=stack;
                    context.SequenceParameters[3]=elements;
                    context.SequenceParameters[4]=parameters;
                    return;
                }
                context.BreakAfterYield=true;
                position=1;
            }
            if(position==1) {
                variables=new EDDVariable[parameters.Length];
                menus=new EDDMenu[elements.Length];
                // A name that does not resolve to the expected kind gives null. Its slot stays
                // null and it adds no detail references, so the second response covers only the
                // non-null entries.
                objects=new ReadDataObjectsArray(context).GetElements();
                if(context.ExecutionResult.IsSuccessful()) {
                    // Order of the second response: one type per non-null variable, then items,
                    // flags, label and help for each non-null menu.
                    references=new System.Collections.ArrayList();
                    for(int index=0; index<parameters.Length; index++) {
                        EDDVariable variable=(objects.Next() as EDDVariable);
                        if(variable!=null) {
                            references.Add(new DataReference(
                                variable.Type,
                                TYPE
                            ));
                        }
                        variables[index]=variable;
                    }
                    for(int index=0; index<elements.Length; index++) {
                        EDDMenu menu=(objects.Next() as EDDMenu);
                        if(menu!=null) {
                            references.Add(new DataReference(
                                menu.Items,
                                MENUITEMS
                            ));
                            references.Add(new DataReference(
                                menu.Flags,
                                MENUVALID
                            ));
                            references.Add(new DataReference(
                                menu.Label,
                                MENULABEL
                            ));
                            references.Add(new DataReference(
                                menu.Help,
                                MENUDESC
                            ));
                        }
                        menus[index]=menu;
                    }
                    Sequence_ReadDataObjects(new SequenceContext(context),handle,(references.ToArray(typeof(DataReference)) as DataReference[]));
                    context.Yield();
                    if(context.WaitForResponse(2)) {
                        context.PushObject(result);
                        context.PushObject(variables);
                        context.PushObject(menus);
                        context.PushObject(values);
                        context.SequenceParameters[0]=handle;
                        context.SequenceParameters[1]=builder;
                        context.SequenceParameters[2]=stack;
                        context.SequenceParameters[3]=elements;
                        context.SequenceParameters[4]=parameters;
                        return;
                    }
                    context.BreakAfterYield=true;
                }
                // After a failed first read the second read is skipped; stage 2 then sees the
                // failure, and the level returns the response code without touching the stack.
                position=2;
            }
            if(position==2) {
                read=new ReadDataObjectsArray(context);
                values=read.GetElements();
                if(context.ExecutionResult.IsSuccessful()) {
                    // values is consumed only for non-null variables, so after this loop it points
                    // at the first menu's items list; it is saved across the wait for stage 3.
                    attributes=new VarAttributes[parameters.Length];
                    for(int index=0; index<variables.Length; index++) {
                        if(variables[index]==null) {
                            attributes[index]=new VarAttributes(
                                parameters[index].Name,
                                null,
                                null,
                                _Port.Unit_Inch8,
                                _Port.Unit_Inch16
                            );
                        }
                        else {
                            attributes[index]=new VarAttributes(
                                parameters[index].Name,
                                variables[index],
                                (values.Next() as EDDVariableType),
                                _Port.Unit_Inch8,
                                _Port.Unit_Inch16
                            );
                        }
                    }
                    // Pushed before recursing so that the variable walk at the bottom also
                    // documents this level; stage 3 pops it again.
                    stack.Push(attributes);
                    subMenus=new System.Collections.ArrayList();
                    subParameters=new System.Collections.ArrayList();
                    // A second enumerator over the same response. Each MenuItemsList is followed
                    // by its flags, which are consumed here. Types, labels and help texts fail the
                    // type test and are passed over.
                    items=read.GetElements();
                    while(items.MoveNext()) {
                        if(items.Current is MenuItemsList) {
                            itemsList=(items.Current as MenuItemsList);
                            flags=(items.Next() as DataObjectFlagsValue);
                            // Items of menus that are not printable, not applicable or invalid at
                            // the user level are not descended into; stage 3 leaves a null slot
                            // for such menus.
                            if(flags.IsPrintable&&!flags.IsNotApplicable&&!flags.IsUserLevelValidityFalse) {
                                for(int index=0; index<itemsList.Count; index++) {
                                    listItem=(itemsList[index] as MenuListItem);
                                    if(itemsList.IsPrintable(index)&&Check(listItem)) {
                                        if(listItem is MenuMenuListItem) {
                                            subMenus.Add(listItem);
                                        }
                                        else if(listItem is ParameterMenuListItem) {
                                            subParameters.Add(listItem);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // When there is nothing left to descend into, the variable walk documents
                    // every stacked array. Otherwise the next level runs and eventually starts
                    // that walk.
                    if(subMenus.Count==0&&subParameters.Count==0) {
                        Sequence_GetDocumentation(new SequenceContext(context),handle,builder,stack);
                    }
                    else {
                        // Visible submenus and parameters of all this level's menus go into one
                        // call in item order, so results come back as one list per kind.
                        Sequence_GetDocumentation(new SequenceContext(context),handle,builder,stack,(subMenus.ToArray(typeof(MenuMenuListItem)) as MenuMenuListItem[]),(subParameters.ToArray(typeof(ParameterMenuListItem)) as ParameterMenuListItem[]));
                    }
                    context.Yield();
                    if(context.WaitForResponse(3)) {
                        context.PushObject(result);
                        context.PushObject(variables);
                        context.PushObject(menus);
                        context.PushObject(values);
                        context.SequenceParameters[0]=handle;
                        context.SequenceParameters[1]=builder;
                        context.SequenceParameters[2]=stack;
                        context.SequenceParameters[3]=elements;
                        context.SequenceParameters[4]=parameters;
                        return;
                    }
                    context.BreakAfterYield=true;
                }
            }
            if(context.ExecutionResult.IsSuccessful()) {
                // The child's result holds two arrays: [0] the child menus' parameters and [1] the
                // child's VarAttributes, both in the order stage 2 gathered them.
                menuResults=(((object[])context.ExecutionResult.Result.ResponseParameters)[0] as Array).GetEnumerator();
                parameterResults=(((object[])context.ExecutionResult.Result.ResponseParameters)[1] as Array).GetEnumerator();
                menuParameters=new FDTMenuParameters[elements.Length];
                // Items are walked in the same order and with the same filter as in stage 2, so
                // each menu item takes the next child menu result and each parameter item the next
                // child attribute. Example: items P1, M1, P2 take attributes[0], menus[0] and
                // attributes[1].
                for(int index=0; index<elements.Length; index++) {
                    if(menus[index]!=null) {
                        itemsList=(values.Next() as MenuItemsList);
                        flags=(values.Next() as DataObjectFlagsValue);
                        label=(values.Next() as LocalizedStringValue);
                        help=(values.Next() as LocalizedStringValue);
                        // A menu that is not printable, not applicable or invalid at the user
                        // level leaves a null slot in menuParameters, as its items were not
                        // gathered. Callers skip null entries.
                        if(flags.IsPrintable&&!flags.IsNotApplicable&&!flags.IsUserLevelValidityFalse) {
                            documents=new System.Collections.ArrayList();
                            itemEnumerator=itemsList.GetEnumerator();
                            int itemIndex=0;
                            try {
                                while(itemEnumerator.MoveNext()) {
                                    listItem=(MenuListItem)itemEnumerator.Current;
                                    if(itemsList.IsPrintable(itemIndex++)&&Check(listItem)) {
                                        if(listItem is MenuMenuListItem) {
                                            // A null child result, left by a hidden child menu,
                                            // consumes its slot but adds no document.
                                            if(menuResults.MoveNext()&&menuResults.Current!=null) {
                                                menuParameter=(menuResults.Current as XMLDocumentParameters);
                                                documents.Add(builder.GetDocument("Menu.xml.host",menuParameter));
                                            }
                                        }
                                        else if(listItem is ParameterMenuListItem) {
                                            if(parameterResults.MoveNext()) {
                                                atts=(parameterResults.Current as VarAttributes);
                                                // Parameters with a null Doc (not printable) are
                                                // dropped here while still consuming their slot.
                                                if(atts!=null&&atts.Doc!=null) {
                                                    documents.Add(builder.GetDocument("Parameter.xml.host",atts.Doc));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            finally {
                                disposable=itemEnumerator as IDisposable;
                                disposable?.Dispose();
                            }
                            // The menu document lists only the items that produced documents, with
                            // resolved label and help.
                            menuParameters[index]=new FDTMenuParameters(
                                (documents.ToArray(typeof(XMLDocument)) as XMLDocument[]),
                                Resources.GetString(label.Value),
                                Resources.GetString(help.Value)
                            );
                        }
                    }
                }
                // Pops the array this level pushed in stage 2. Each level pops only after its
                // child returned, so after a fully successful run the shared stack is empty again.
                context.SetSequenceResult(result,menuParameters,(stack.Pop() as VarAttributes[]));
            }
            else {
                // A failure anywhere below is passed up as a bare response code, and this level's
                // array stays on the stack.
                context.SetSequenceResult(context.ExecutionResult.Result.ResponseCode);
            }
            context.ExecutionState=SequenceContext.SequenceExecutionState.Calculated;
        }

        [SequenceImplementationFound]
        private void Sequence_GetDocumentation_Proxy_d9f9856f(SequenceContext context) {
            object[] parameter=context.SequenceParameters;
            Sequence_GetDocumentation_Impl_d9f9856f(
                context,
                (FunctionInstanceHandle)parameter[0],
                (XMLDocumentBuilder)parameter[1],
                (Stack)parameter[2],
                (MenuMenuListItem[])parameter[3],
                (ParameterMenuListItem[])parameter[4]
            );
        }

        /// <summary>
        /// Starts one menu level as a child sequence; recursion reaches this method again from
        /// stage 2.
        /// </summary>
        protected void Sequence_GetDocumentation(
            SequenceContext              context,
            FunctionInstanceHandle       handle,
            XMLDocumentBuilder           builder,
            Stack                        stack,
            MenuMenuListItem[]           elements,
            ParameterMenuListItem[]      parameters) {
            SequenceFunction function=new SequenceFunction(Sequence_GetDocumentation_Proxy_d9f9856f);
            if(context==null) {
                context=new SequenceContext();
            }
            else if(context.IsDisposed()) {
                throw new ObjectDisposedException("SequenceContext" , "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction=function;
            CoRoutine.ExecuteSequence(context,handle,builder,stack,elements,parameters);
        }

        /// <summary>
        /// Entry sequence for one menu key. Each stage runs only if the previous one succeeded.
        /// After any failure, position stays below 6, and the run ends with a rollback and an error
        /// Root document.
        /// </summary>
        private void Sequence_GetDocumentation_Impl_6f0b8a72(
            SequenceContext              context,
            FunctionInstanceHandle       handle,
            string                       templates,
            DataObjectReferenceValue     key) {
            XMLDocumentBuilder builder=null;
            EDDMenu menu=null;
            ReadDataObjectsArray read=null;
            System.Collections.ArrayList subMenus=null;
            System.Collections.ArrayList subParameters=null;
            MenuListItem listItem=null;
            System.Collections.ArrayList documents=null;
            FDTMenuParameters[] menuParameters=null;
            VarAttributes[] attributes=null;
            VarAttributes atts=null;
            LocalizedStringValue label=null;
            LocalizedStringValue help=null;
            CoDIAException result=null;
            DataReference[] references=null;
            IEnumerator enumerator=null;
            IDisposable disposable=null;
            int position;
            if(context.ExecutionPosition<0) {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState=SequenceContext.SequenceExecutionState.Calculating;
            // Pops mirror the push order builder, read, documents, menuParameters, attributes.
            if(context.ExecutionPosition!=0) {
                attributes=(VarAttributes[])context.PopObject();
                menuParameters=(FDTMenuParameters[])context.PopObject();
                documents=(System.Collections.ArrayList)context.PopObject();
                read=(ReadDataObjectsArray)context.PopObject();
                builder=(XMLDocumentBuilder)context.PopObject();
            }
            if(context.ExecutionPosition>6) {
                throw new ExecutionFinishedException();
            }
            position=context.ExecutionPosition;
            if(position==0) {
                // The builder loads its templates by the templates name from the executing
                // assembly and is saved across waits for the final document.
                builder=new XMLDocumentBuilder(Assembly.GetExecutingAssembly(),templates);
                if(context.ExecutionResult.IsSuccessful()) {
                    // Offline mode and the freeze are requested before any read; both the success
                    // path and the error branch send a RollbackRequest afterwards.
                    DataAccess.SetAccessModeRequest(context.RequestIdentifier,DataAccessMode.Offline);
                    context.Yield();
                    if(context.WaitForResponse(1)) {
                        context.PushObject(builder);
                        context.PushObject(read);
                        context.PushObject(documents);
                        context.PushObject(menuParameters);
                        context.PushObject(attributes);
                        context.SequenceParameters[0]=handle;
                        context.SequenceParameters[1]=templates;
                        context.SequenceParameters[2]=key;
                        return;
                    }
                    context.BreakAfterYield=true;
                }
                position=1;
            }
            if(position==1) {
                if(context.ExecutionResult.IsSuccessful()) {
                    DataAccess.FreezeRequest(context.RequestIdentifier);
                    context.Yield();
                    if(context.WaitForResponse(2)) {
                        context.PushObject(builder);
                        context.PushObject(read);
                        context.PushObject(documents);
                        context.PushObject(menuParameters);
                        context.PushObject(attributes);
                        context.SequenceParameters[0]=handle;
                        context.SequenceParameters[1]=templates;
                        context.SequenceParameters[2]=key;
                        return;
                    }
                    context.BreakAfterYield=true;
                }
                position=2;
            }
            if(position==2) {
                if(context.ExecutionResult.IsSuccessful()) {
                    references=new DataReference[]{
                        new DataReference(key,ROOT)
                    };
                    Sequence_ReadDataObjects(new SequenceContext(context),handle,references);
                    context.Yield();
                    if(context.WaitForResponse(3)) {
                        context.PushObject(builder);
                        context.PushObject(read);
                        context.PushObject(documents);
                        context.PushObject(menuParameters);
                        context.PushObject(attributes);
                        context.SequenceParameters[0]=handle;
                        context.SequenceParameters[1]=templates;
                        context.SequenceParameters[2]=key;
                        return;
                    }
                    context.BreakAfterYield=true;
                }
                position=3;
            }
            if(position==3) {
                if(context.ExecutionResult.IsSuccessful()) {
                    // Anything other than an EDDMenu at the key sets a
                    // CannotExecuteFunctionException as the result.
                    menu=new ReadDataObjectsArray(context)[0] as EDDMenu;
                    if(menu==null) {
                        context.SetSequenceResult(new CannotExecuteFunctionException(Resources.GetString(Local,"UnknownMenu","a004cba1-7acf-4cc3-83ca-36e7e6c1eaea","Unknown EDD menu selected: ",Meta)+key));
                    }
                    else {
                        // Response order items, label, help is why read[0], read[1] and read[2]
                        // are used in stages 4 and 6.
                        references=new DataReference[]{
                            new DataReference(menu.Items,MENUITEMS),
                            new DataReference(menu.Label,MENULABEL),
                            new DataReference(menu.Help,MENUDESC)
                        };
                        Sequence_ReadDataObjects(new SequenceContext(context),handle,references);
                        context.Yield();
                        if(context.WaitForResponse(4)) {
                            context.PushObject(builder);
                            context.PushObject(read);
                            context.PushObject(documents);
                            context.PushObject(menuParameters);
                            context.PushObject(attributes);
                            context.SequenceParameters[0]=handle;
                            context.SequenceParameters[1]=templates;
                            context.SequenceParameters[2]=key;
                            return;
                        }
                        context.BreakAfterYield=true;
                    }
                }
                position=4;
            }
            if(position==4) {
                read=new ReadDataObjectsArray(context);
                // read is saved across waits because stage 6 takes the root label and help from
                // it.
                if(context.ExecutionResult.IsSuccessful()) {
                    subMenus=new System.Collections.ArrayList();
                    subParameters=new System.Collections.ArrayList();
                    enumerator=((read[0] as MenuItemsList).GetEnumerator());
                    try {
                        while(enumerator.MoveNext()) {
                            listItem=(MenuListItem)enumerator.Current;
                            // The root's items are filtered by Check alone; nested levels also
                            // need the items list to mark the item printable and the menu flags to
                            // allow it.
                            if(Check(listItem)) {
                                if(listItem is MenuMenuListItem) {
                                    subMenus.Add(listItem);
                                }
                                else if(listItem is ParameterMenuListItem) {
                                    subParameters.Add(listItem);
                                }
                            }
                        }
                    }
                    finally {
                        disposable=enumerator as IDisposable;
                        disposable?.Dispose();
                    }
                    // One fresh Stack is shared by every level of this run.
                    Sequence_GetDocumentation(
                        new SequenceContext(context),
                        handle,
                        builder,
                        new Stack(),
                        (subMenus.ToArray(typeof(MenuMenuListItem)) as MenuMenuListItem[]),
                        (subParameters.ToArray(typeof(ParameterMenuListItem)) as ParameterMenuListItem[])
                    );
                    context.Yield();
                    if(context.WaitForResponse(5)) {
                        context.PushObject(builder);
                        context.PushObject(read);
                        context.PushObject(documents);
                        context.PushObject(menuParameters);
                        context.PushObject(attributes);
                        context.SequenceParameters[0]=handle;
                        context.SequenceParameters[1]=templates;
                        context.SequenceParameters[2]=key;
                        return;
                    }
                    context.BreakAfterYield=true;
                }
                position=5;
            }
            if(position==5) {
                documents=new System.Collections.ArrayList();
                if(context.ExecutionResult.IsSuccessful()) {
                    // Child result: [0] the root's submenu parameters and [1] the root's own
                    // parameter attributes, popped by the child level.
                    menuParameters=(((object[])context.ExecutionResult.Result.ResponseParameters)[0] as FDTMenuParameters[]);
                    attributes=(((object[])context.ExecutionResult.Result.ResponseParameters)[1] as VarAttributes[]);
                    DataAccess.RollbackRequest(context.RequestIdentifier);
                    context.Yield();
                    if(context.WaitForResponse(6)) {
                        context.PushObject(builder);
                        context.PushObject(read);
                        context.PushObject(documents);
                        context.PushObject(menuParameters);
                        context.PushObject(attributes);
                        context.SequenceParameters[0]=handle;
                        context.SequenceParameters[1]=templates;
                        context.SequenceParameters[2]=key;
                        return;
                    }
                    context.BreakAfterYield=true;
                    // Stage 6 is reached once the child succeeded; a failed child leaves position
                    // at 5, so the error branch below runs.
                    position=6;
                }
            }
            if(position==6) {
                // The Root document lists all submenus first and then all parameters, not in item
                // order; null menus and parameters without Doc are left out.
                for(int index=0; index<menuParameters.Length; index++) {
                    if(menuParameters[index]!=null) {
                        documents.Add(builder.GetDocument("Menu.xml.host",menuParameters[index]));
                    }
                }
                for(int index=0; index<attributes.Length; index++) {
                    atts=attributes[index];
                    if(atts!=null&&atts.Doc!=null) {
                        documents.Add(builder.GetDocument("Parameter.xml.host",atts.Doc));
                    }
                }
                // Label and help of the root menu come from the details read kept since stage 4.
                label=(read[1] as LocalizedStringValue);
                help=(read[2] as LocalizedStringValue);
                DocumentNotification(CoDIAException.Success,handle,builder.GetDocument("Root.xml.host" , new FDTMenuParameters(
                    (documents.ToArray(typeof(XMLDocument)) as XMLDocument[]),
                    Resources.GetString(label.Value),
                    Resources.GetString(help.Value)
                )));
            }
            else {
                // The exception carries the inner response code. The same code is also placed as
                // the help text of the empty root document. The freeze is discarded here too.
                result=new FunctionExecutionCanceledException("abort because kind of inner errors makes further processing senseless",context.ExecutionResult.Result.ResponseCode);
                DataAccess.RollbackRequest(context.RequestIdentifier);
                DocumentNotification(result,handle,builder.GetDocument("Root.xml.host",new FDTMenuParameters(
                    new XMLDocument[0],
                    Resources.GetString(Local,"DocumentationError","bc134b7a-f97c-4bfb-936b-9c8ad4663fa4","DOCUMENTATION ERROR",Meta),
                    context.ExecutionResult.Result.ResponseCode.ToString()
                )));
            }
            // Reached on both paths; the outcome itself goes out only through
            // DocumentNotification.
            context.ExecutionState=SequenceContext.SequenceExecutionState.Calculated;
        }

        [SequenceImplementationFound]
        private void Sequence_GetDocumentation_Proxy_6f0b8a72(SequenceContext context) {
            // Unpacks handle, template name and key in the slot order set before each wait.
            object[] parameter=context.SequenceParameters;
            Sequence_GetDocumentation_Impl_6f0b8a72(
                context,
                (FunctionInstanceHandle)parameter[0],
                (String)parameter[1],
                (DataObjectReferenceValue)parameter[2]
            );
        }

        /// <summary>
        /// Public start of a documentation run for one menu key; same context handling as the other
        /// starters.
        /// </summary>
        internal void Sequence_GetDocumentation(
            SequenceContext              context,
            FunctionInstanceHandle       handle,
            String                       templates,
            DataObjectReferenceValue     key) {
            SequenceFunction function=new SequenceFunction(Sequence_GetDocumentation_Proxy_6f0b8a72);
            if(context==null) {
                context=new SequenceContext();
            }
            else if(context.IsDisposed()) {
                throw new ObjectDisposedException("SequenceContext" , "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction=function;
            CoRoutine.ExecuteSequence(context,handle,templates,key);
        }

        /// <summary>
        /// Only a CannotReadDataObject_DisconnectedException response code stops documentation
        /// early; every other read failure is recorded on the single variable.
        /// </summary>
        private bool isAbortGetDocumentationCriteria(ExecutionResult exResult) {
            bool result=false;
            if(exResult.Result.ResponseCode is CoDIA.Extension.Services.Application.DataAccess.DataAccessService.CannotReadDataObject_DisconnectedException) {
                result=true;
            }
            return result;
        }

        /// <summary>
        /// The port supplies the resource manager and the two inch unit strings passed to every
        /// VarAttributes.
        /// </summary>
        public FDTDocumentation(
            IFDTParameterAdapterPort     port) {
            _Port=port;
        }

        IFDTParameterAdapterPort _Port;
    }
}
