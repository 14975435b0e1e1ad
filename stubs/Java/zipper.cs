// Stand-in for the Android Java class com.tsw.zipper (reached through UnityEngine.AndroidJavaClass
// by ZipUtil): writes and reads real zip files with System.IO.Compression. zip puts each given file
// (a folder with everything under it) into a new archive under its own name; unzip extracts an
// archive into a folder, replacing files already there. As the Java methods catch their
// IOExceptions, a failure prints one line and throws nothing. Prints:
// "[zipper] zipped <n> files into <zip>" and "[zipper] unzipped <n> entries from <zip> into <dir>".
using System;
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
            try
            {
                string folder = Path.GetDirectoryName(Path.GetFullPath(zipFileName));
                Directory.CreateDirectory(folder);
                int count = 0;
                using (FileStream stream = new FileStream(zipFileName, FileMode.Create))
                using (ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Create))
                {
                    foreach (string file in files ?? new string[0])
                    {
                        count += Add(archive, file, Path.GetFileName(Path.TrimEndingDirectorySeparator(file)));
                    }
                }
                Engine.Print("[zipper] zipped " + count + " files into " + zipFileName);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                Engine.Print("[zipper] zip " + zipFileName + " failed: " + e.Message);
            }
        }

        static int Add(ZipArchive archive, string path, string entryName)
        {
            if (Directory.Exists(path))
            {
                int count = 0;
                foreach (string child in Directory.GetFileSystemEntries(path))
                {
                    count += Add(archive, child, entryName + "/" + Path.GetFileName(child));
                }
                return count;
            }
            archive.CreateEntryFromFile(path, entryName);
            return 1;
        }

        public static void unzip(string zipFilePath, string location)
        {
            try
            {
                Directory.CreateDirectory(location);
                int count;
                using (ZipArchive archive = ZipFile.OpenRead(zipFilePath))
                {
                    count = archive.Entries.Count;
                    archive.ExtractToDirectory(location, true);
                }
                Engine.Print("[zipper] unzipped " + count + " entries from " + zipFilePath + " into " + location);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is InvalidDataException)
            {
                Engine.Print("[zipper] unzip " + zipFilePath + " failed: " + e.Message);
            }
        }
    }
}
