#region

using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;

#endregion

namespace LorvoZo.CRM2013.Plugin.RecycleBin.Helper
{
    /// <summary>
    /// The serialization utility.
    /// </summary>
    public static class SerializationUtil
    {
        #region Public Methods

        /// <summary>
        /// The serialize.
        /// </summary>
        /// <param name="obj">
        /// The obj.
        /// </param>
        /// <typeparam name="T">
        /// Generic Type to be serialized
        /// </typeparam>
        /// <returns>
        /// The <see cref="String"/>.
        /// </returns>
        public static string Serialize<T>(T obj)
        {
            // The declared T, not the runtime type, sets the root element. The matching
            // Deserialize call must use the same T, e.g. List<Attribute> written here is read back
            // as List<Attribute>.
            var dcs = new DataContractSerializer(typeof(T));
            var buf = new StringBuilder();
            // A StringBuilder-backed writer declares UTF-16 encoding. Disposing it flushes the
            // output before ToString reads the buffer.
            using (var w = XmlWriter.Create(buf))
            {
                dcs.WriteObject(w, obj);
            }

            return buf.ToString();
        }

        /// <summary>
        /// The serialize to file.
        /// </summary>
        /// <param name="filePath">
        /// The file path.
        /// </param>
        /// <param name="obj">
        /// The obj.
        /// </param>
        /// <typeparam name="T">
        /// Generic Type to be serialized
        /// </typeparam>
        public static void SerializeToFile<T>(string filePath, T obj)
        {
            var file = new FileInfo(filePath);
            if (file != null)
            {
                if (!file.Exists)
                {
                    var fileStream = file.Create();
                    fileStream.Close();
                }

                var serializer = new DataContractSerializer(typeof(T));
                // StreamWriter replaces any existing file content rather than appending.
                using (var stream = new StreamWriter(filePath))
                using (var xw = XmlWriter.Create(stream))
                {
                    serializer.WriteObject(xw, obj);
                    xw.Close();
                }
            }
        }

        /// <summary>
        /// The deserialize from file.
        /// </summary>
        /// <param name="xmlfileLocation">
        /// The xml file location.
        /// </param>
        /// <typeparam name="T">
        /// Generic Type to be De-serialized
        /// </typeparam>
        /// <returns>
        /// [Generic T]
        /// </returns>
        public static T DeserializeFromFile<T>(string xmlfileLocation)
        {
            var retVal = default(T);
            var objType = typeof(T);
            if (objType != null)
            {
                var dcs = new DataContractSerializer(objType);
                var xmlfile = new FileInfo(xmlfileLocation);
                // A missing file yields default(T) rather than an exception.
                if (xmlfile != null && xmlfile.Exists)
                {
                    using (var reader = XmlReader.Create(xmlfileLocation))
                    {
                        retVal = (T)dcs.ReadObject(reader);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// The deserialize from string.
        /// </summary>
        /// <param name="xml">
        /// The xml.
        /// </param>
        /// <typeparam name="T">
        /// Generic Type
        /// </typeparam>
        /// <returns>
        /// The [Generic-T]
        /// </returns>
        public static T DeserializeFromString<T>(string xml)
        {
            T retVal = default(T);

            var objType = typeof(T);
            if (objType != null)
            {
                var dcs = new DataContractSerializer(typeof(T));
                // StringReader rejects null input, so callers must check first, as
                // GetSerailzedEntityAttributes does.
                using (var stringReader = new StringReader(xml))
                using (var reader = new XmlTextReader(stringReader))
                {
                    // Input containing a DOCTYPE throws instead of having its entities expanded.
                    reader.DtdProcessing = DtdProcessing.Prohibit;
                    retVal = (T)dcs.ReadObject(reader);
                }
            }

            return retVal;
        }

        /// <summary>
        /// The serialize to JSON object.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <typeparam name="T">
        /// Generic Type
        /// </typeparam>
        /// <returns>
        /// [Output Json object ]
        /// </returns>
        public static string SerializeToJSONObject<T>(T data)
        {
            var jsonObject = string.Empty;
            // Null data returns an empty string, not the JSON text "null".
            if (data != null)
            {
                var serializer = new DataContractJsonSerializer(typeof(T));
                var memoryStream = new MemoryStream();
                serializer.WriteObject(memoryStream, data);
                // DataContractJsonSerializer writes UTF-8 by default, so the bytes are decoded
                // with the same encoding.
                jsonObject = Encoding.UTF8.GetString(memoryStream.ToArray());
                memoryStream.Close();
            }

            return jsonObject;
        }

        #endregion
    }
}
