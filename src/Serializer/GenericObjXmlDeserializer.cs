/*
 * Loads objects from XML through XmlSerializer or DataContractSerializer, reading from files or
 * from an in-memory string, and can also read raw file text. The folder-based overloads build a
 * path from folder, subfolder, name, addition and ".xml", then hand it to the full-path overloads.
 * Most methods catch exceptions, log them and return false with a null result, so callers must
 * check the return value; the FileInfo overload rethrows. Each public method calls Init first, so
 * the shared static logger exists before any catch block uses it.
 */
namespace Dorbevio.API.Utilities.Utility.Serializer
{
    using System;
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;
    using Dorbevio.API.Tracing.Logging;
    using System.Runtime.Serialization;

    public static class GenericObjXmlDeserializer
    {
        private static ILog logger;

        private static void Init()
        {
            if (logger == null)
                logger = LogProvider.GetLoggerFor(typeof(GenericObjXmlDeserializer));
        }

        public static bool GenericDeserialize(out object result, out string fullPath, Type type, string folderPath, string subFolder, string fileName, string fileNameAddition = "")
        {
            Init();

            fullPath = string.Empty;
            // These fixups run before the try, so a null folderPath, subFolder or fileName throws
            // straight to the caller instead of returning false. Example: folder "data", sub
            // "cfg", name "report.xml" and addition "_v2" give data\cfg\report_v2.xml.
            if (!folderPath.EndsWith("\\"))
                folderPath += "\\";
            if (!subFolder.EndsWith("\\"))
                subFolder += "\\";
            if (fileName.EndsWith(".xml"))
                fileName = fileName.Replace(".xml", string.Empty);

            try
            {
                // fullPath is set before the call, so the caller still sees the attempted path
                // when false comes back.
                fullPath = folderPath + subFolder + fileName + fileNameAddition + ".xml";

                return GenericDeserialize(out result, type, fullPath);
            }
            catch (Exception ex)
            {
                logger.WriteErrorException(ex, string.Empty);
                result = null;
                return false;
            }
        }

        /// <summary>
        /// Any failure, such as a missing file or XML that does not match the type, is logged and
        /// reported as false with a null result; finally closes the reader whether parsing
        /// succeeded or not.
        /// </summary>
        public static bool GenericDeserialize(out object result, Type type, string fullPath)
        {
            Init();

            TextReader tReader = null;
            try
            {
                tReader = new StreamReader(fullPath);

                XmlSerializer serializer = new XmlSerializer(type);
                result = serializer.Deserialize(tReader);

                return true;
            }
            catch (Exception ex)
            {
                logger.WriteErrorException(ex, string.Empty);
                result = null;
                return false;
            }
            finally
            {
                if (tReader != null)
                    tReader.Close();
            }
        }

        /// <summary>
        /// DataContractSerialization bzw DataContractDeserialization (WCF Serialization)
        /// </summary>
        /// <param name="result"></param>
        /// <param name="type"></param>
        /// <param name="fullPath"></param>
        /// <returns></returns>
        public static bool GenericDataContractDeserialize(out object result, Type type, string fullPath)
        {
            Init();

            FileStream fs = null;
            XmlDictionaryReader reader = null;
            try
            {
                // FileMode.Open requires the file to exist, and the reader is created with default
                // quotas, which cap values such as string length and nesting depth; breaking
                // either ends in false.
                fs = new FileStream(fullPath, FileMode.Open);
                reader = XmlDictionaryReader.CreateTextReader(fs, new XmlDictionaryReaderQuotas());

                DataContractSerializer ser = new DataContractSerializer(type);

                // Passing true makes ReadObject first check that the reader is on a root element
                // this serializer can read for the given type.
                result = ser.ReadObject(reader, true); // creates a new instance of MyType which contains the loaded settings

                reader.Close();
                fs.Close();

                return true;
            }
            catch (Exception ex)
            {
                logger.WriteErrorException(ex, string.Empty);
                result = null;
                return false;
            }
            finally
            {
                // Closes the streams on every path, including failures; on success they were
                // already closed above.
                if (fs != null)
                    fs.Close();
                if (reader != null)
                    reader.Close();
            }
        }

        public static bool GenericDeserialize(out object result, Type type, FileInfo fileInfo)
        {
            Init();

            try
            {
                // The string-path overload catches its own errors, so this catch mainly sees a
                // null fileInfo, which is logged and rethrown rather than returned as false.
                return GenericDeserialize(out result, type, fileInfo.FullName);
            }
            catch (Exception ex)
            {
                logger.WriteErrorException(ex, string.Empty);
                throw;
            }
        }


        public static bool GenericDeserializeFromString(out object result, Type type, string serializedObjectString)
        {
            Init();

            StringReader stringReader = null;

            try
            {
                // A null string makes StringReader throw inside the try, so it ends as false with
                // a null result, the same as a parse failure.
                stringReader = new StringReader(serializedObjectString);

                XmlSerializer serializer = new XmlSerializer(type);
                result = serializer.Deserialize(stringReader);

                return true;
            }
            catch (Exception ex)
            {
                logger.WriteErrorException(ex, string.Empty);
                result = null;
                return false;
            }
            finally
            {
                if (stringReader != null)
                    stringReader.Close();
            }
        }




        #region Deserialisierung von Rohdaten.



        /// <summary>
        /// Builds the same path as the folder-based GenericDeserialize, then returns the file text
        /// as it is, without parsing it as XML.
        /// </summary>
        public static bool DeserializeStringXmlValues(out string result, out string fullPath, string folderPath, string subFolder, string fileName, string fileNameAddition = "")
        {
            Init();

            fullPath = string.Empty;
            if (!folderPath.EndsWith("\\"))
                folderPath += "\\";
            if (!subFolder.EndsWith("\\"))
                subFolder += "\\";
            if (fileName.EndsWith(".xml"))
                fileName = fileName.Replace(".xml", string.Empty);

            try
            {
                fullPath = folderPath + subFolder + fileName + fileNameAddition + ".xml";

                return DeserializeStringXmlValues(out result, fullPath);
            }
            catch (Exception ex)
            {
                logger.WriteErrorException(ex, string.Empty);
                result = null;
                return false;
            }
        }

        public static bool DeserializeStringXmlValues(out string result, string fullPath)
        {
            Init();

            TextReader tReader = null;
            try
            {
                tReader = new StreamReader(fullPath);
                result = tReader.ReadToEnd();

                return true;
            }
            catch (Exception ex)
            {
                logger.WriteErrorException(ex, string.Empty);
                result = null;
                return false;
            }
            finally
            {
                if (tReader != null)
                    tReader.Close();
            }
        }

        #endregion
    }
}
