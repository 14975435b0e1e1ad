// Stand-in for the Android Java class com.tsw.zipper (reached through UnityEngine.AndroidJavaClass
// by ZipUtil): writes and reads real zip files with System.IO.Compression. zip puts each given file
// (a folder with everything under it) into a new archive under its own name; unzip extracts an
// archive into a folder, replacing files already there. Each prints one line.
using System.IO;
using System.IO.Compression;
using UnityStandIn;

namespace com.tsw
{
#pragma warning disable CS8981 // the Java class's own name, which AndroidJavaClass looks up
    public class zipper
#pragma warning restore CS8981
    {
        public static void zip(string zipFileName, string[] files)
        {
            using (ZipArchive archive = ZipFile.Open(zipFileName, ZipArchiveMode.Create))
            {
                foreach (string file in files)
                {
                    Add(archive, file, Path.GetFileName(Path.TrimEndingDirectorySeparator(file)));
                }
            }
            Engine.Print("[zipper] zipped " + string.Join(", ", files) + " into " + zipFileName);
        }

        static void Add(ZipArchive archive, string path, string entryName)
        {
            if (Directory.Exists(path))
            {
                foreach (string child in Directory.GetFileSystemEntries(path))
                {
                    Add(archive, child, entryName + "/" + Path.GetFileName(child));
                }
            }
            else
            {
                archive.CreateEntryFromFile(path, entryName);
            }
        }

        public static void unzip(string zipFilePath, string location)
        {
            ZipFile.ExtractToDirectory(zipFilePath, location, true);
            Engine.Print("[zipper] unzipped " + zipFilePath + " into " + location);
        }
    }
}
