/*
 * Static helpers that list a directory's .stg files and subdirectories, and the machine's drives,
 * as FileInfo, DirectoryInfo and DriveInfo lists. If listing files or directories throws, the
 * message is written to Trace and an empty list is returned instead. The drive listing has no such
 * catch, so its exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;


namespace dcch30_gost5_5_2007
{
    public class FileSystemExplorerService
    {
        public static List<FileInfo> GetChildFiles(string directory)
        {
            try
            {
                return Directory.GetFiles(directory, "*.stg").Select(x => new FileInfo(x)).ToList();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            return new List<FileInfo>();
        }

        public static IList<DirectoryInfo> GetChildDirectories(string directory)
        {
            try
            {
                return Directory.GetDirectories(directory).Select(x => new DirectoryInfo(x)).ToList();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            return new List<DirectoryInfo>();
        }

        public static IList<DriveInfo> GetRootDirectories()
        {
            return DriveInfo.GetDrives().ToList();
        }
    }
}
