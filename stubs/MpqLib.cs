// Stand-in for the MpqLib archive reader: no served package reads MPQ archives, so a map FOLDER
// stands for the archive. File names are relative to it and use '\' as in an archive.
using System.Collections.Generic;
using System.IO;

namespace MpqLib.Mpq
{
    public class CFileInfo
    {
        public string FileName { get; private set; }

        public CFileInfo(string FileName)
        {
            this.FileName = FileName;
        }
    }

    public class CArchive
    {
        private string Root;

        public CArchive(string Path)
        {
            Root = System.IO.Path.GetFullPath(Path);
        }

        /// <summary>
        /// Every file below the folder whose name matches the mask ("*", "*.galaxy").
        /// </summary>
        public List<CFileInfo> FindFiles(string Mask)
        {
            List<CFileInfo> Files = new List<CFileInfo>();
            foreach (string File in Directory.GetFiles(Root, Mask, SearchOption.AllDirectories))
            {
                Files.Add(new CFileInfo(File.Substring(Root.Length + 1).Replace(System.IO.Path.DirectorySeparatorChar, '\\')));
            }
            return Files;
        }

        public byte[] ReadFile(string FileName)
        {
            return File.ReadAllBytes(FullName(FileName));
        }

        public void WriteFile(string FileName, byte[] Data)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FullName(FileName)));
            File.WriteAllBytes(FullName(FileName), Data);
        }

        private string FullName(string FileName)
        {
            return Path.Combine(Root, FileName.Replace('\\', Path.DirectorySeparatorChar));
        }
    }
}
