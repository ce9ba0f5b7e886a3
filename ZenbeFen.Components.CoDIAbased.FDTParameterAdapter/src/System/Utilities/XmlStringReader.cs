/*
 * Reads XML from an in-memory string, with helpers that skip forward by name. MoveToNextNode reads
 * until the name matches or input ends, and MoveToNextElement repeats that until the match is a
 * start tag. MoveToSubElement searches only inside the current element, counting nested tags of
 * the same name.
 */
using System.Xml;
using System.IO;

namespace System.Utilities
{
	public class XmlStringReader : XmlTextReader
	{
		public XmlStringReader(string document)
		:
			base(new StringReader(document))
		{ }
		
		public bool MoveToNextNode(string name)
		{
			do
			{
				Read();
				MoveToContent();
			}
			while((Name != name) && (!EOF));
			
			return (Name == name);
		}
		
		public bool MoveToNextElement(string name)
		{
			while(MoveToNextNode(name))
			{
				if(NodeType == XmlNodeType.Element) return true;
			}
			
			return false;
		}

		public bool MoveToSubElement(string name)
		{
			string parentName = Name;
			
			if(IsEmptyElement) return false;
			
			uint level = 1;
			
			do
			{
				Read();
				MoveToContent();
				
				if(Name == parentName)
				{
					if((NodeType == XmlNodeType.Element) && (!IsEmptyElement))
					{
						level++;
					}
					else if(NodeType == XmlNodeType.EndElement)
					{
						level--;
					}
				}
			}
			while((level > 0) && (!EOF) && ((Name != name) || (NodeType != XmlNodeType.Element)));
			
			return (level != 0) && (!EOF);
		}
	}
}
