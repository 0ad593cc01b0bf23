namespace Dorbevio.API.Utilities.Utility.Serializer
{
    using System.Linq;
    using System.Xml.Linq;

    /// <summary>
    /// Extension wrappers over the generic serializer and deserializer.
    /// </summary>
    public static class XmlSerializerEx
    {
        /// <summary>
        /// Serialize the object to string
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string Serialize(this object value)
        {
            return GenericObjXmlSerializer.GenericSerializeToString(value);
        }

        /// <summary>
        /// Serialize the object to string, then remove all xml namespaces
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string SerializeNoNamespace(this object value)
        {
            var xmlstring = GenericObjXmlSerializer.GenericSerializeToString(value);
            // Stripping rebuilds the tree from names and values only, so attributes and mixed text
            // content are lost.
            XElement root = StripNamespace(XElement.Parse(xmlstring));
            return root.ToString();
        }

        /// <summary>
        /// Deserialize the string to a type of object
        /// </summary>
        /// <param name="value"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static object Deserialize(this string value, System.Type type)
        {
            object result;
            // A failed parse leaves result null; the error is logged, not thrown.
            GenericObjXmlDeserializer.GenericDeserializeFromString(out result, type, value);
            return result;
        }

        /// <summary>
        /// Deserialize the string to a type of object, remove namespace first.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static object DeserializeNoNamespace(this string value, System.Type type)
        {
            // XElement.Parse throws on malformed XML before the logging deserializer is reached.
            XElement root = StripNamespace(XElement.Parse(value));
            string xmlstring = root.ToString();
            object result;
            GenericObjXmlDeserializer.GenericDeserializeFromString(out result, type, xmlstring);
            return result;
        }

        /// <summary>
        /// Remove all xml namespaces from root element.
        /// </summary>
        /// <param name="root"></param>
        /// <returns></returns>
        private static XElement StripNamespace(this XElement root)
        {
            // Keeps only the local name, so "ns:Item" becomes "Item".
            XName elementName = root.Name.LocalName;
            object elementValue;
            if (!root.HasElements)
            {
                // A leaf keeps its text value; an element with children keeps only the stripped
                // children.
                elementValue = root.Value;
            }
            else
            {
                elementValue = root.Elements().Select(StripNamespace);
            }

            return new XElement(elementName, elementValue);
        }
    }
}
