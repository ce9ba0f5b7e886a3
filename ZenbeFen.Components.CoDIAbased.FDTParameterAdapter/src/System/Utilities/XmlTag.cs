/*
 * Builds XML markup as text. XmlTag renders one element with attributes from a hashtable and
 * optional escaped content. XmlFragment renders an element whose children are pre-rendered
 * strings, indented four spaces as each one is added.
 */
using System;
using System.Collections;
using System.Text;
using CoDIA.Infrastructure.Text;

namespace System.Utilities
{
	public class XmlTag
	{
		protected string _Name;
		protected string _Value;

		/// <summary>
		/// Enumerated in hashtable order, so attribute order in the output is not guaranteed to
		/// follow insertion order.
		/// </summary>
		public Hashtable Attributes = new Hashtable();
		
		public string Escape(string argument)
		{
			return argument.EscapeForXMLAttributeValue();
		}

		public XmlTag(string name)
		:
			this(name, null)
		{
		}
		
		public XmlTag(string name, string value)
		{
			_Name = name;
			_Value = value;
		}

		public override string ToString()
		{
			string returnValue = "<" + _Name;

			IDictionaryEnumerator e = Attributes.GetEnumerator();
			
			while(e.MoveNext()) returnValue += " " + e.Key + "=\"" + Escape(e.Value.ToString()) + "\"";

			// A null value gives a self-closing tag; an empty string gives an element with
			// empty content.
			if(_Value == null)
			{
				returnValue += " />";
			}
			else
			{
				returnValue += " >" + Escape(_Value) + "</" + _Name + ">";
			}
			return returnValue;
		}
	}

	public class XmlFragment : XmlTag
	{
		protected string[] _Elements;

		public XmlFragment(string name, params string[] elements)
		:
			base(name)
		{
			_Elements = elements;
		}

		public void AddElement(XmlTag element)
		{
			AddElement(element.ToString());
		}



		public void AddElement(string element)
		{
			// Every line of the added text is indented, so nested fragments gain four spaces per
			// level; for example "<a>\n<b />" becomes "    <a>\n    <b />".
			string[] es = element.Split('\n');
			for(int i = 0; i < es.Length; i++)
				es[i] = "    " + es[i];
			element = String.Join("\n", es);
			
			if(_Elements == null)
			{
				_Elements = new string[] { element };
				return;
			}

			// Grows the array by one copy per call and keeps insertion order.
			string[] newElements = new string[_Elements.Length + 1];
			
			_Elements.CopyTo(newElements, 0);
			
			newElements[_Elements.Length] = element;
			
			_Elements = newElements;
		}

		public override string ToString()
		{
			StringBuilder s = new StringBuilder();
			
			s.Append("<");
			s.Append(_Name);

			IDictionaryEnumerator e = Attributes.GetEnumerator();
			
			while(e.MoveNext())
			{
				s.Append(" ");
				s.Append(e.Key);
				s.Append("=\"");
				s.Append(Escape(e.Value.ToString()));
				s.Append("\"");
			}
			
			// Null or empty children give a self-closing tag; otherwise each child is written on
			// its own line.
			if(_Elements != null && _Elements.Length > 0)
			{
				s.Append(">");
				s.Append(Environment.NewLine);
				for(int i = 0; i < _Elements.Length; i++)
				{
					s.Append(_Elements[i]);
					s.Append(Environment.NewLine);
				}
				s.Append("</");
				s.Append(_Name);
				s.Append(">");
			}
			else
			{
				s.Append(" />");
			}
			return s.ToString();
		}
	}
}
