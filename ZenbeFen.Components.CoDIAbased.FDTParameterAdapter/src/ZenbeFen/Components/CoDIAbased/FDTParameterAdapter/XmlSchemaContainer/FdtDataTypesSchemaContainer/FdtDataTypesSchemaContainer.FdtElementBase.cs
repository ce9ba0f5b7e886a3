using System.Xml.Serialization;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.XmlSchemaContainer.FdtDataTypesSchemaContainer
{
    /// <summary>
    /// Base class for all FDTSchema based elements, only
    /// attribute ' nodeId' is inherited by all
    /// </summary>
    public abstract class FdtElementBase
    {

      /// <summary>
      /// With an empty-string default, an empty nodeId is left out of the written XML.
      /// </summary>
      [System.ComponentModel.DefaultValue("")]
        [XmlAttribute( Namespace="x-schema:FDTDataTypesSchema.xml" )]
        public string  nodeId;
    }
}
