using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace Plugin.Sdk.Extensions
{
    public static class XmlExtensions
    {
        /// <summary>
        /// XML serialisation whose declaration names UTF-8, as the state file is written.
        /// </summary>
        public static string ToXml(this object value)
        {
            using (var writer = new Utf8StringWriter())
            {
                new XmlSerializer(value.GetType()).Serialize(writer, value);
                return writer.ToString();
            }
        }

        private sealed class Utf8StringWriter : StringWriter
        {
            public override Encoding Encoding => Encoding.UTF8;
        }
    }
}
