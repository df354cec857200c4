/*
 * Bridges XDocument and XmlDocument in both directions through XML readers, serializes a DataBlock
 * as key and value attributes on DataItem elements, and converts XmlDocuments to and from UTF-8
 * bytes for transfer.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Pleasant.Licensing.Data;

namespace Pleasant.Extensions {
  internal static class XmlExtensions {
    public static XmlDocument ToXmlDocument(this XDocument xDocument, ReaderOptions readerOptions) {
      XmlDocument xmlDocument = new XmlDocument();
      using (XmlReader reader = xDocument.CreateReader(readerOptions)) {
        xmlDocument.Load(reader);
      }
      return xmlDocument;
    }

    public static XmlDocument ToXmlDocument(this XDocument xDocument) {
      return ToXmlDocument(xDocument, ReaderOptions.None);
    }

    public static XDocument ToXDocument(this XmlDocument xmlDocument, LoadOptions options) {
      using (XmlNodeReader nodeReader = new XmlNodeReader(xmlDocument)) {
        return XDocument.Load(nodeReader, options);
      }
    }

    public static XDocument ToXDocument(this XmlDocument xmlDocument) {
      return ToXDocument(xmlDocument, LoadOptions.None);
    }

    public static XElement ToXElement(this DataBlock data) {
      return new XElement("DataBlock",
          data.Select(x =>
            new XElement("DataItem",
              new XAttribute("key", x.Key),
              new XAttribute("value", x.Value)
            )
          )
        );
    }

    /// <summary>
    /// Clears the block first, so the result reflects only the document. Zero DataBlock elements
    /// throw ArgumentOutOfRangeException, and more than one makes SingleOrDefault throw. A DataItem
    /// without a key or value attribute fails on .Value.
    /// </summary>
    public static DataBlock FromXDocument(this DataBlock data, XDocument xml) {
      data.Clear();

      XElement dataBlock = xml.Descendants("DataBlock").SingleOrDefault();

      if (dataBlock == null) {
        throw new ArgumentOutOfRangeException("xml", "Does not contain a DataBlock section");
      }

      foreach (XElement di in dataBlock.Elements("DataItem")) {
        data.Add(di.Attribute("key").Value, di.Attribute("value").Value);
      }

      return data;
    }

    /// <summary>
    /// Pairs with ToByteArray, decoding as UTF-8. With XmlResolver set to null, LoadXml resolves no
    /// external DTDs or entities.
    /// </summary>
    public static XmlDocument FromByteArray(this XmlDocument xmlData, byte[] data) {
      xmlData.XmlResolver = null;
      xmlData.LoadXml(Encoding.UTF8.GetString(data));
      return xmlData;
    }

    public static byte[] ToByteArray(this XmlDocument xmlData) {
      return Encoding.UTF8.GetBytes(xmlData.OuterXml);
    }
  }
}
