using System;
using ZenbeFen.PrintUtility.DataAquisition.XML;
using CoDIA.Services.Application.DataAccess;
using ZenbeFen.Frameworks.GenericUI.GenericInterfaces.CustomControl;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.PrintUtility.DataAquisition
{
    /// <summary>
    /// This class fills the data aquisiton template file
    /// from the DD ("Browse Tree" part server)
    /// </summary>
    public class DataAquisition
    {
        private Data _XmlData = null;
        private DataReaderBase _Reader = null;
          
        /// <summary>
        /// creates the class from the unprocessed template data
        /// </summary>
        /// <param name="xmlData">content of template file</param>
        /// <returns></returns>
        public static DataAquisition CreateDataAquisitionFromData(string xmlData, string language)
        {
            DataAquisition o = new DataAquisition();

            // Any Language in the template is logged as an error and then replaced with the
            // caller's language.
            o._XmlData = HelperMethods.Xml2Data(xmlData);

            if(o._XmlData.Language != null)
            {
                CoDIA.Infrastructure.Logging.Log.Error("ZenbeFen.PrintUtility.DataAquisition",
                    "Element \"Language\" will be overridden. Don't set it in the data template.");
            }

            o._XmlData.Language = language;

            return o;
        }

        /// <summary>
        /// creates the class from the unprocessed template file
        /// </summary>
        /// <param name="file">full path of template file</param>
        /// <returns></returns>
        public static DataAquisition CreateDataAquisitionFromFile(string file, string language)
        {
            string xmlData = HelperMethods.LoadTextFile(file);
            return CreateDataAquisitionFromData(xmlData, language);
        }

        /// <summary>
        /// starts the aquisition on a plugin server
        /// </summary>
        public void BeginFillDataTemplate(IPlugin server)
        {
            if (_XmlData != null)
            {
                // Only one fill may run at a time; the reader is released when it reports that
                // reading has finished.
                DbC.Require(this, _Reader == null, "Dataset reader already initialized");

                _Reader = new DataReaderPlugin(server);
                _Reader.OnReadingFinished += new ReadingFinishedDelegate(reader_ReadingFinished);
                _Reader.StartReading(_XmlData);
            }
            else
            {
                throw new Exception("No data available");
            }
        }

        /// <summary>
        /// starts the aquisition on a data access server
        /// </summary>
        public void BeginFillDataTemplate(CoDIA.Services.Application.DataAccess.DataAccessService.IDataAccessServer server)
        {
            if (_XmlData != null)
            {
                DbC.Require(this, _Reader == null, "Dataset reader already initialized");

                _Reader = new DataReaderCoDIA(server);
                _Reader.OnReadingFinished += new ReadingFinishedDelegate(reader_ReadingFinished);
                _Reader.StartReading(_XmlData);
            }
            else
            {
                throw new Exception("No data available");
            }
        }

        ///<summary>
        /// notifies about the template file beeing ready
        ///</summary>
        public event ReadingFinishedDelegate OnFillDataTemplateFinished;

        private void reader_ReadingFinished(string resultXML, bool success)
        {
            // Unsubscribes and drops the reader before notifying, so the handler can start a new
            // fill straight away.
            _Reader.OnReadingFinished -= new ReadingFinishedDelegate(reader_ReadingFinished);
            _Reader = null;

            if (OnFillDataTemplateFinished != null)
            {
                OnFillDataTemplateFinished(resultXML, success);
            }
        }
    }
}
