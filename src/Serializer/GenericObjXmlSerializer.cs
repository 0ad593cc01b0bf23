/*
 * Writes objects as XML with XmlSerializer or DataContractSerializer, to files or strings, and
 * also writes raw strings into .xml files. The folder-based methods create the target folder and
 * return the path they wrote. GenericSerializeToFile reuses GenericSerializeToString and then
 * FileWriter. Failures inside the try blocks are logged and rethrown, so callers get the exception
 * rather than a flag. Each method calls Init first, which creates the shared static logger on
 * demand.
 */
namespace Dorbevio.API.Utilities.Utility.Serializer
{
    using System;
    using System.IO;
    using Dorbevio.API.Tracing.Logging;
    using Dorbevio.API.Utilities.Utility.FileIo;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;

    public static class GenericObjXmlSerializer
    {
        private static ILog logger;

        private static void Init()
        {
            if (logger == null)
                logger = LogProvider.GetLoggerFor(typeof(GenericObjXmlSerializer));
        }

        public static string GenericSerializer<T>(T obj, string folderPath, string subFolder, string fileName, string fileNameAddition = "")
        {
            Init();

            // Backslashes are appended and ".xml" is removed from the name, so name "report.xml"
            // with addition "_v2" is written as report_v2.xml inside folder\subFolder\.
            if (!folderPath.EndsWith("\\"))
                folderPath += "\\";
            if (!subFolder.EndsWith("\\"))
                subFolder += "\\";
            if (fileName.EndsWith(".xml"))
                fileName = fileName.Replace(".xml", string.Empty);

            TextWriter tWriter = null;
            try
            {
                // check if directory path exist
                var directoryInfo = new DirectoryInfo(folderPath + subFolder);
                // DirectoryInfo.Create also creates any missing parent folders.
                if (!directoryInfo.Exists)
                    directoryInfo.Create();

                // write file
                string path = folderPath + subFolder + fileName + fileNameAddition+".xml";
                // StreamWriter without append overwrites an existing file of the same name.
                tWriter = new StreamWriter(path);
                // Uses the runtime type, so a derived instance is written as the derived type; a
                // null obj throws here and is logged and rethrown.
                var serializer = new XmlSerializer(obj.GetType());
                serializer.Serialize(tWriter, obj);
                tWriter.Flush();

                return path;
            }
            catch (Exception ex)
            {
                logger.WriteErrorException(ex, string.Empty);
                throw;
            }
            finally
            {
                if (tWriter != null)
                    tWriter.Close();
            }
        }

        #region Serialisieren von Raw-Daten (sehr rar eingesetzt)

        public static string SerializerStringValues(string obj, string folderPath, string subFolder, string fileName, string fileNameAddition = "")
        {
            Init();

            if (!folderPath.EndsWith("\\"))
                folderPath += "\\";
            if (!subFolder.EndsWith("\\"))
                subFolder += "\\";
            if (fileName.EndsWith(".xml"))
                fileName = fileName.Replace(".xml", string.Empty);

            TextWriter tWriter = null;
            try
            {
                // check if directory path exist
                var directoryInfo = new DirectoryInfo(folderPath + subFolder);
                if (!directoryInfo.Exists)
                    directoryInfo.Create();

                // write file
                string path = folderPath + subFolder + fileName + fileNameAddition + ".xml";
                tWriter = new StreamWriter(path);
                // WriteLine adds a line terminator after the text; there is no explicit Flush
                // because Close in finally writes out buffered data before the caller receives the
                // path.
                tWriter.WriteLine(obj);

                return path;
            }
            catch (Exception ex)
            {
                logger.WriteErrorException(ex, string.Empty);
                throw;
            }
            finally
            {
                if (tWriter != null)
                    tWriter.Close();
            }
        }

        #endregion

        #region xml serialisation

        public static string GenericSerializeToString<T>(T obj)
        {
            Init();

            try
            {
                // Writing through a StringWriter makes the XML declaration name utf-16 as its
                // encoding, whatever encoding the text is later saved in.
                var serializer = new XmlSerializer(obj.GetType());
                var strWriter = new StringWriter();
                serializer.Serialize(strWriter, obj);

                var xml = strWriter.ToString();

                strWriter.Close();

                return xml;
            }
            catch (Exception ex)
            {
                logger.WriteErrorException(ex, string.Empty);
                throw;
            }
        }

        public static FileInfo GenericSerializeToFile<T>(T obj, FileInfo fileInfo)
        {
            Init();

            try
            {
                string xmlString = GenericSerializeToString(obj);

                // Passes createDirectory true and leaves append false, so missing folders are
                // created and an existing file is overwritten; a failure is logged by FileWriter
                // and again here.
                FileWriter.WriteToFile(xmlString, fileInfo, true);

                return fileInfo;
            }
            catch (Exception ex)
            {
                logger.WriteErrorException(ex, string.Empty);
                throw;
            }
        }

        #endregion

        #region WCF Serialisation

        /// <summary>
        /// DataContractSerialization bzw DataContractDeserialization (WCF Serialization)
        /// </summary>
        /// <returns></returns>
        public static FileInfo GenericDataContractSerializeToFile<T>(T obj, FileInfo fileInfo)
        {
            Init();

            try
            {
                // FileMode.Create truncates an existing file but does not create missing folders.
                using (FileStream writer = new FileStream(fileInfo.FullName, FileMode.Create))
                {
                    // The serializer is built for typeof(T), not the runtime type, so a derived
                    // instance passed as its base type must be a known type of T.
                    DataContractSerializer ser = new DataContractSerializer(typeof(T));

                    ser.WriteObject(writer, obj);
                }

                return fileInfo;
            }
            catch (Exception ex)
            {
                logger.WriteErrorException(ex, string.Empty);
                throw;
            }
        }

        public static string GenericDataContractSerializeToString<T>(T obj)
        {
            Init();

            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    using (StreamReader reader = new StreamReader(ms))
                    {
                        DataContractSerializer serializer = new DataContractSerializer(typeof(T));
                        serializer.WriteObject(ms, obj);
                        // Rewinds the stream so ReadToEnd starts at the written XML; without this
                        // it would read from the end and return an empty string.
                        ms.Position = 0;

                        return reader.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                logger.WriteErrorException(ex, string.Empty);
                throw;
            }
        }

        #endregion
    }
}
