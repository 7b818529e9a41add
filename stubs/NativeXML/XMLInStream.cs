// Stand-in for the NativeXML package (NET.EarthwormGames.NativeXML): a reader over an XML element,
// built on System.Xml.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace NET.EarthwormGames.NativeXML
{
	public class XMLInStream
	{
		readonly XmlElement element;

		// Text that is not XML (an error message, an empty reply) gives a stream with no children.
		public XMLInStream(string xml)
		{
			var doc = new XmlDocument();
			try
			{
				doc.LoadXml(xml);
				element = doc.DocumentElement;
			}
			catch (XmlException) { }
		}

		XMLInStream(XmlElement element)
		{
			this.element = element;
		}

		// The element's child elements; null when the text was not XML.
		public List<XMLInStream> Children => element?.ChildNodes.OfType<XmlElement>().Select(e => new XMLInStream(e)).ToList();

		public XMLInStream List(string name, Action<XMLInStream> action)
		{
			foreach (var child in Named(name).ToList())
				action(new XMLInStream(child));
			return this;
		}

		public XMLInStream Content(string name, out string value)
		{
			value = Named(name).FirstOrDefault()?.InnerText;
			return this;
		}

		public XMLInStream Content(string name, out int value)
		{
			Content(name, out string text);
			int.TryParse(text, out value);
			return this;
		}

		IEnumerable<XmlElement> Named(string name) =>
			element == null ? Enumerable.Empty<XmlElement>() : element.ChildNodes.OfType<XmlElement>().Where(e => e.Name == name);
	}
}
