using System;
using System.IO;
using System.Xml;

namespace PPRXMLFileCheckerNameSpace
{
    /// <summary>
    /// Tells what an export file is. A text export is XML whose root element carries the
    /// version UUID in its "VersionUUID" attribute, e.g. &lt;Package VersionUUID="..."&gt;.
    /// Any other file is a binary export: it is recognised, never decoded.
    /// </summary>
    public class PPRXMLFileChecker
    {
        public static bool IsEncrypted(string file)
        {
            using (FileStream stream = File.OpenRead(file))
            {
                int b = stream.ReadByte();
                if (b == 0xEF && stream.ReadByte() == 0xBB && stream.ReadByte() == 0xBF)
                    b = stream.ReadByte();
                while (b == ' ' || b == '\t' || b == '\r' || b == '\n')
                    b = stream.ReadByte();
                return b != '<';
            }
        }

        public static string GetVersionUuid(string file)
        {
            if (IsEncrypted(file))
                return "";

            using (XmlReader reader = XmlReader.Create(file))
            {
                reader.MoveToContent();
                string uuid = reader.GetAttribute("VersionUUID");
                return uuid == null ? "" : uuid;
            }
        }
    }
}
