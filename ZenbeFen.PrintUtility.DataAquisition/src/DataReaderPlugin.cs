/*
 * Fills a data template from a plugin server in rounds. Each StartReading call walks the template
 * and expands menus marked for recursive filling into child entries. It resolves localized strings
 * and referenced images synchronously, and collects in a fresh pool a read reference for every
 * field still null. The references go to the server in one ReadMultiple request. A matching
 * successful reply hands its values to the pool and starts the next walk over the same template.
 * When a walk finds nothing to request, the template is serialized back to XML and reported; a
 * failed reply reports null and false.
 */
using System;
using ZenbeFen.PrintUtility.DataAquisition.XML;
using ZenbeFen.Frameworks.GenericUI.GenericInterfaces.CustomControl;
using ZenbeFen.Frameworks.GenericUI.GenericInterfaces.CustomControl.PluginEvents;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.PrintUtility.DataAquisition
{
    class DataReaderPlugin : DataReaderBase
    {
        private IPlugin _Server;
        /// <summary>
        /// Pool for the current round only; it is nulled before each new walk, which the check in
        /// StartReading requires.
        /// </summary>
        private DataReaderPluginDataPool _DataPool;
        private Data _Data;
        /// <summary>
        /// Identifier of the pending ReadMultiple request, or -1 when none is pending.
        /// </summary>
        private int _ReadRequestId;

        public DataReaderPlugin(IPlugin server)
            : base()
        {
            _Server = server;
            _DataPool = null;
            _Data = null;
            _ReadRequestId = -1;
            DbC.RequireParameterNotNull(this, server);
        }

        public override void StartReading(Data data)
        {
            _Data = data;

            if (data != null)
            {
                // Each walk needs a new pool, so a second StartReading while a round is still
                // pending fails this check.
                DbC.Require(this, _DataPool==null,"DataPool already created");
                _DataPool = new DataReaderPluginDataPool(_Server, data.Inch8DisplayUnit, data.Inch16DisplayUnit);

                //Menus
                if (data.Menu != null)
                {
                    // The length is re-read on each pass, and Data.AddMenu replaces the array with
                    // a longer copy, so child menus appended during this loop are visited by the
                    // same loop.
                    for (int i = 0; i < data.Menu.Length; i++)
                    {
                        AddMenu(data.Menu[i], _DataPool);

                        // recursive adding
                        if(data.Menu[i]!=null && data.Menu[i].FillRecursively &&
                           data.Menu[i].Items!=null && data.Menu[i].Items.Item!=null)
                        {
                            XML.Elements.Item[] items = data.Menu[i].Items.Item;

                            for (int j = 0; j < items.Length; j++)
	                        {
                                // Each child type goes to the matching id-based helper, which
                                // skips an ID the template already holds. Child menus inherit
                                // FillRecursively, so a subtree is pulled in over successive
                                // rounds without adding an entry twice.
                                if (items[j] is XML.Elements.ParameterItem)
                                {
                                    AddParameter(items[j].ID, _DataPool);
                                }
                                else if (items[j] is XML.Elements.MenuItem)
                                {
                                    AddMenu(items[j].ID, _DataPool, data.Menu[i].FillRecursively);
                                }
                                else if (items[j] is XML.Elements.ImageItem)
                                {
                                    AddImage(items[j].ID, _DataPool);
                                }
                                else
                                {
                                    DbC.Fail(this,"unkown item: "+items[j]);
                                }
                            }
                        }
                    }
                }

                //Parameters
                if (data.Parameter != null)
                {
                    for (int i = 0; i < data.Parameter.Length; i++)
                    {
                        AddParameter(data.Parameter[i], _DataPool);
                    }
                }

                //Attributes
                if (data.Attribute != null)
                {
                    for (int i = 0; i < data.Attribute.Length; i++)
                    {
                        AddAttribute(data.Attribute[i], _DataPool);
                    }
                }

                //LocalizedStrings
                if(data.LocalizedString != null)
                {
                    for (int i = 0; i < data.LocalizedString.Length; i++)
                    {
                        // Only strings without a value are translated, synchronously through the
                        // server from their Reference; a string that has a value is left as is on
                        // later walks.
                        if(data.LocalizedString[i].Value == null)
                        {
                            string msg = "Localized String: " + data.LocalizedString[i].ID;

                            data.LocalizedString[i].Value = HelperMethods.GetTranslation(_Server, data.LocalizedString[i].Reference, msg);
                        }
                    }
                }

                //Image
                if(data.Image != null)
                {
                    for (int i = 0; i < data.Image.Length; i++)
                    {
                        string id = data.Image[i].ID;
                        XML.Elements.ImageReference reference = data.Image[i].Reference;

                        // A referenced image is fetched at once and stored as PNG bytes. A local
                        // image with an ID is read through the pool like other fields. An image
                        // with neither fails the contract check.
                        if(reference != null)
                        {
                            System.Drawing.Bitmap bitmap = _Server.GetImage(reference.ResourceNamespace, reference.ID);
                            data.Image[i].SetImage(bitmap);
                        }
                        else if(id != null)
                        {
                            AddImage(data.Image[i], id, _DataPool);
                        }
                        else
                        {
                            DbC.Fail(this,"ID expected for image "+i);
                        }
                    }
                }
            }

            //Reading
            string[] references = _DataPool.GetReferences();
            // An empty reference list ends the rounds; this is the only place that reports success
            // with the filled template.
            if(references.Length > 0)
            {
                // The handler is attached before the request is sent, so a reply raised during
                // ReadMultiple is still caught; the returned identifier is kept to match the
                // reply.
                _Server.OnReadMultiple += new ZenbeFen.Frameworks.GenericUI.GenericInterfaces.CustomControl.PluginEvents.OnReadMultipleHandler(_Server_OnReadMultiple);
                _ReadRequestId = _Server.ReadMultiple(references);
                _Server.ConfirmID(_ReadRequestId);
            }
            else
            {
                if (OnReadingFinished != null)
                {
                    OnReadingFinished(HelperMethods.Data2Xml(data),true);
                    _Data = null;
                }
            }
        }

        #region Data Helper Methods

        /// <summary>
        /// Requests only the menu fields still missing, each under the menu ID plus a suffix. For
        /// example, a menu "M" with nothing filled adds M.Label, M.Help, M.Flags and M.MenuItems.
        /// Flags are requested while either Visibility or Printability is unspecified.
        /// </summary>
        private void AddMenu(XML.Elements.Menu menu, DataReaderPluginDataPool dataPool)
        {
            if (menu.Label == null)
            {
                dataPool.Add(menu.ID + ".Label", menu, DataReaderPluginDataPool.eDataType.MenuLabel);
            }
            if (menu.Help == null)
            {
                dataPool.Add(menu.ID + ".Help", menu, DataReaderPluginDataPool.eDataType.MenuHelp);
            }
            if (!menu.VisibilitySpecified || !menu.PrintabilitySpecified)
            {
                dataPool.Add(menu.ID + ".Flags", menu, DataReaderPluginDataPool.eDataType.MenuFlags);
            }
            if (menu.Items == null)
            {
                dataPool.Add(menu.ID + ".MenuItems", menu, DataReaderPluginDataPool.eDataType.MenuItems);
            }
        }

        /// <summary>
        /// Appends a menu only for an ID not already held as a parameter, menu or image, which
        /// keeps repeated or cyclic menu references from growing the template.
        /// </summary>
        private void AddMenu(string id, DataReaderPluginDataPool dataPool, bool fillRecursively)
        {
            if (!_Data.Contains(id))
            {
                XML.Elements.Menu menu = _Data.AddMenu(id, fillRecursively);
                AddMenu(menu, dataPool);
            }
        }

        /// <summary>
        /// Parameters follow the same pattern, but the value itself is requested under the bare ID.
        /// EDDType never comes from XML, so a new parameter "P" first requests P.Type. Only once
        /// EDDType is set can a later walk request P.DisplayFormat for an arithmetic type or
        /// P.EDDEnumerationlist for an enumeration.
        /// </summary>
        private void AddParameter(XML.Elements.Parameter parameter, DataReaderPluginDataPool dataPool)
        {
            if (parameter.Label == null)
	        {
                dataPool.Add(parameter.ID + ".Label", parameter, DataReaderPluginDataPool.eDataType.ParameterLabel);
	        }
            if (parameter.Help == null)
	        {
                dataPool.Add(parameter.ID + ".Help", parameter, DataReaderPluginDataPool.eDataType.ParameterHelp);
	        }
            if (parameter.Value == null)
	        {
                dataPool.Add(parameter.ID, parameter, DataReaderPluginDataPool.eDataType.ParameterValue);
	        }
            if (parameter.Unit == null)
	        {
                dataPool.Add(parameter.ID + ".Unit", parameter, DataReaderPluginDataPool.eDataType.ParameterUnit);
	        }
            if (!parameter.VisibilitySpecified || !parameter.PrintabilitySpecified)
	        {
                dataPool.Add(parameter.ID + ".Flags", parameter, DataReaderPluginDataPool.eDataType.ParameterFlags);
	        }
            if (parameter.NeedDisplayFormat)
	        {
                dataPool.Add(parameter.ID + ".DisplayFormat", parameter, DataReaderPluginDataPool.eDataType.ParameterDisplayFormat);
	        }
            if (parameter.NeedEnumList)
	        {
                dataPool.Add(parameter.ID + ".EDDEnumerationlist", parameter, DataReaderPluginDataPool.eDataType.ParameterEnumList);
	        }
            if (parameter.EDDType == null)
	        {
                dataPool.Add(parameter.ID + ".Type", parameter, DataReaderPluginDataPool.eDataType.ParameterType);
	        }
        }

        private void AddParameter(string id, DataReaderPluginDataPool dataPool)
        {
            if (!_Data.Contains(id))
            {
                XML.Elements.Parameter parameter = _Data.AddParameter(id);
                AddParameter(parameter, dataPool);
            }
        }

        /// <summary>
        /// Attributes carry only a value, requested under the bare ID with no data type argument.
        /// </summary>
        private void AddAttribute(XML.Elements.Attribute attribute, DataReaderPluginDataPool dataPool)
        {
            if (attribute.Value == null)
	        {
                dataPool.Add(attribute.ID, attribute);
	        }
        }

        /// <summary>
        /// The value is requested under the given id plus .Path and the flags under the image's own
        /// ID, again while either flag is unspecified.
        /// </summary>
        private void AddImage(XML.Elements.Image image, string id, DataReaderPluginDataPool dataPool)
        {
            if (image.Value == null)
            {
                dataPool.Add(id + ".Path", image, DataReaderPluginDataPool.eDataType.ImageValue);
            }
            if (!image.VisibilitySpecified || !image.PrintabilitySpecified)
            {
                dataPool.Add(image.ID + ".Flags", image, DataReaderPluginDataPool.eDataType.ImageFlags);
            }
        }

        private void AddImage(string id, DataReaderPluginDataPool dataPool)
        {
            if (!_Data.Contains(id))
            {
                XML.Elements.Image image = _Data.AddImage(id);
                AddImage(image, id, dataPool);
            }
        }

        #endregion

        /// <summary>
        /// A reply with another identifier is ignored and leaves the handler attached. For the
        /// matching reply, the identifier is reset and the handler detached first, and every
        /// returned value goes to the pool even when the read failed.
        /// </summary>
        void _Server_OnReadMultiple(int readRequestIdentifier, bool success, object[] values)
        {
            if (_ReadRequestId == readRequestIdentifier)
            {
                _ReadRequestId = -1;
                _Server.OnReadMultiple -= new ZenbeFen.Frameworks.GenericUI.GenericInterfaces.CustomControl.PluginEvents.OnReadMultipleHandler(_Server_OnReadMultiple);

                for (int i = 0; i < values.Length; i++)
                {
                    _DataPool.AddResult(values[i]);
                }

                // On success the pool is dropped so the next walk creates a fresh one and requests
                // only what is still missing.
                if (success)
                {
                    _DataPool = null;
                    StartReading(_Data);
                }
                else
                {
                    if (OnReadingFinished != null)
                    {
                        OnReadingFinished(null,success);
                        _DataPool = null;
                        _Data = null;
                    }
                }
            }
        }

        public override event ReadingFinishedDelegate OnReadingFinished;
    }
}
