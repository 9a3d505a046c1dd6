using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace ZennoVex.Helpers
{
    /// <summary>
    /// Extension methods that serialize any object to an XML string and read it back with
    /// XmlSerializer.
    /// </summary>
    public static class TempSerializableExtension
    {
        /// <summary>
        /// Custom serializing logic can be made in classes which
        /// are serializable and implemented this interface.
        /// </summary>
        public interface ICustomXMLSerializable
        {
            /// <summary>
            /// Read the class from the xreader
            /// </summary>
            /// <param name="reader"></param>
            void ReadXml(XmlReader reader);

            /// <summary>
            /// Write the class to the xwriter.
            /// </summary>
            /// <param name="writer"></param>
            void WriteXml(XmlWriter writer);
        }

        /// <summary>
        /// Serializes the specified object to XML format.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objClass">Class to serialize.</param>
        /// <returns>XML representation of the specfied class.</returns>
        /// <exception cref="ArgumentNullException">
        /// If the specified object is null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// If the ends up serializing the object into an empty string.
        /// </exception>
        public static string SerializeToXML<T>(this T objClass)
        {
            Utility.ThrowIfNull(objClass, "objClass");
            XmlDocument theDoc = null;

            using (MemoryStream theStream = new MemoryStream())
            {
                Serialize(objClass, theStream);
                theDoc = new XmlDocument();
                // With no resolver set, the document never fetches external DTDs or entities while
                // loading.
                theDoc.XmlResolver = null;
                // The buffer is copied into a fresh stream because the writer leaves the original
                // stream positioned at its end.
                theDoc.Load(new MemoryStream(theStream.ToArray()));
            }

            // Only a document element with no child nodes reaches the throw, and only after its
            // first child has been read, so an empty element fails with an index exception instead
            // of the ArgumentException.
            if (theDoc.DocumentElement.ChildNodes.Count == 0 &&
                theDoc.DocumentElement.ChildNodes[0].HasChildNodes)
            {
                throw new ArgumentException(CoreErrorCodes.SERIALIZABLE_ERROR_KEY_MISSING_SHOULD_IMPLEMENT_ICUSTOMXMLSERIALIZABLE + typeof(T).Name);
            }
            // The first child of the loaded document is the XML declaration the writer emits, so
            // its next sibling is the root element; the declaration is dropped from the returned
            // string.
            return theDoc.FirstChild.NextSibling.OuterXml;
        }

        /// <summary>
        /// Deserializes the specified XML string into an object of the specified type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xml">XML string to deserialize. This is generally derived from this.SerializeToXML method.</param>
        /// <returns>An object of the desired type</returns>
        public static T DeserializeFromXML<T>(this string xml)
        {
            return DeserializeFromXML<T>(xml, typeof(T).Name);
        }

        /// <summary>
        /// Deserializes the specified XML string into an object of the specified type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xml">XML string to deserialize. This is generally derived from this.SerializeToXML method.</param>
        /// <param name="rootElementName">The root element name serialized to XML.</param>
        /// <returns>An object of the desired type</returns>
        public static T DeserializeFromXML<T>(this string xml, string rootElementName)
        {
            Utility.ThrowIfNull(xml, "xml");
            T resultObject;
            using (StringReader theStream = new StringReader(xml))
            {
                // rootElementName is passed on to GetXMLDoc but never read there, so the element
                // name in the XML must match what XmlSerializer expects for T.
                using (XmlReader xreader = new XmlNodeReader(GetXMLDoc(theStream, rootElementName)))
                {
                    object result = Deserialize(xreader, typeof(T));
                    resultObject = (T)result;
                }
            }
            return resultObject;
        }

        /// <summary>
        /// Get the XmlDocument from the specified stream.
        /// </summary>
        /// <param name="theStream">Stream to create an XmlDocument from</param>
        /// <param name="rootElementName">Element name of the root node of the document</param>
        /// <returns>Instance of the XmlDocument created from the stream.</returns>
        private static XmlDocument GetXMLDoc(StringReader theStream, string rootElementName)
        {
            string xml = theStream.ReadToEnd();
            XmlDocument theDoc = new XmlDocument();
            theDoc.XmlResolver = null;
            // Null characters are stripped before parsing because LoadXml rejects them as invalid
            // XML characters.
            xml = xml.Replace("\0", "");   //replace \0 with empty
            theDoc.LoadXml(xml);
            return theDoc;
        }

        /// <summary>
        /// Serializes the passed in INode object to the specified output stream
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objToSerialize">Object to serialize.</param>
        /// <param name="outputStream">Stream to output the serialized xml to.</param>
        private static void Serialize<T>(T objToSerialize, Stream outputStream)
        {
            Utility.ThrowIfNull(objToSerialize, "objToSerialize");
            Utility.ThrowIfNull(outputStream, "outputStream");
            using (XmlWriter xwriter = new XmlTextWriter(outputStream, System.Text.Encoding.UTF8))
            {
                // The runtime type is used rather than T, so a derived instance serializes with
                // its own members and root name.
                XmlSerializer ser = new XmlSerializer(objToSerialize.GetType());
                ser.Serialize(xwriter, objToSerialize);
                xwriter.Flush();
            }
        }

        private static object Deserialize(XmlReader reader, Type objClassType)
        {
            Utility.ThrowIfNull(reader, "reader");
            Utility.ThrowIfNull(objClassType, "objType");

            XmlSerializer ser = new XmlSerializer(objClassType);
            return ser.Deserialize(reader);
        }
    }
}
