// Stand-in for the ZLibNet library, which no registry serves. It holds only the members that
// NetUpdate.ExtractTomcat() calls and extracts for real through System.IO.Compression: every entry of the
// zip (the caller asks for "*.*" with Recurse), with its folder names unless NoDirectoryNames.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace ZLibNet
{
    public enum enIfFileExist
    {
        Overwrite
    }

    public class UnZipper
    {
        public string ZipFile { get; set; }

        public string Destination { get; set; }

        public enIfFileExist IfFileExist { get; set; }

        public List<string[]> ItemList { get; } = new List<string[]>();

        public bool Recurse { get; set; }

        public bool NoDirectoryNames { get; set; }

        public void UnZip()
        {
            using (ZipArchive zip = System.IO.Compression.ZipFile.OpenRead(ZipFile))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    string path = Path.Combine(Destination, NoDirectoryNames ? entry.Name : entry.FullName);
                    if (entry.Name == "")
                    {
                        Directory.CreateDirectory(path);
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    entry.ExtractToFile(path, IfFileExist == enIfFileExist.Overwrite);
                }
            }
        }
    }
}
