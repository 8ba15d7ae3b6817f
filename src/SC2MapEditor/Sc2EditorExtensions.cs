 using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;

namespace SC2MapEditor
{
    public static class Sc2EditorExtensions
    {
        /// <summary>
        /// Indicates whether the XmlNode has an XmlAttribute or not
        /// </summary>
        /// <param name="AttrName">Attribute Name</param>
        public static bool HasAttribute(this XmlNode Node, string AttrName)
        {
            // Nodes such as text or comments have no attribute collection, so a null here means no
            // match rather than an error.
            if (Node.Attributes == null)
                return false;

            foreach (XmlAttribute A in Node.Attributes)
            {
                // Matching is exact and case-sensitive on the qualified name, prefix included.
                if (A.Name == AttrName)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the current XmlDocument as a byte array
        /// </summary>
        public static byte[] ToByteArray(this XmlDocument Doc)
        {
            MemoryStream Stream = new MemoryStream();
            // UTF-8 without a byte order mark, so non-ASCII text in the document survives.
            XmlWriter W = new XmlTextWriter(Stream, new UTF8Encoding(false));
            Doc.WriteTo(W);
            // Closing flushes the writer into the stream; reading the array before this could
            // return incomplete bytes.
            W.Close();
            return Stream.ToArray();
        }

        /// <summary>
        /// Returns the first XmlNode child that has the specified name
        /// </summary>
        /// <param name="NodeName">Node name</param>
        public static XmlNode GetChild(this XmlNode Node, string NodeName)
        {
            if (Node.ChildNodes == null)
                return null;

            foreach (XmlNode Child in Node.ChildNodes)
            {
                if (Child.Name == NodeName)
                    return Child;
            }

            return null;
        }

        /// <summary>
        /// Returns the first XmlNode child that has the specified name and a specified attribute value
        /// </summary>
        /// <param name="NodeName">Node name</param>
        /// <param name="AttrName">Attribute name</param>
        /// <param name="AttrValue">Attribute value</param>
        public static XmlNode GetChild(this XmlNode Node, string NodeName, string AttrName, string AttrValue)
        {
            if (Node.ChildNodes == null)
                return null;

            foreach (XmlNode Child in Node.ChildNodes)
            {
                if (Child.Name == NodeName)
                {
                    // Checked first because the indexer below returns null for a missing attribute
                    // and reading Value would throw.
                    if (Child.HasAttribute(AttrName))
                    {
                        if (Child.Attributes[AttrName].Value == AttrValue)
                            return Child;
                    }
                }
            }

            return null;
        }

        public static MpqLib.Mpq.CFileInfo GetFileInfo(this MpqLib.Mpq.CArchive Archive, string FileName)
        {
            // Walks every file in the archive and compares names exactly, so cost grows with
            // archive size and a case difference gives null.
            foreach (MpqLib.Mpq.CFileInfo FInfo in Archive.FindFiles("*"))
            {
                if (FInfo.FileName == FileName) return FInfo;
            }

            return null;
        }
    }
}
