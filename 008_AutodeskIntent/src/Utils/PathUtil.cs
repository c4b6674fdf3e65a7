using System;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Management;

namespace Autodesk.Intent.Utils
{
    /// <summary>
    /// Set of static methods to test path equality.
    /// </summary>
    public static class PathUtil
    {
        /// <summary>Indicates whether the two paths are equal.</summary>
        /// <remarks>The comparison is performed using ordinal, case-insensitive comparison rules.</remarks>
        /// <param name="path1">The first path.</param>
        /// <param name="path2">The second path.</param>
        /// <returns><see langword="true"/> if the paths are equal (or if both <paramref name="path1"/>
        /// and <paramref name="path2"/> are a <see langword="null"/> reference), otherwise
        /// <see langword="false"/>.</returns>
        public static bool PathsAreEqual(string path1, string path2)
        {
            // Null equals null, but null never equals a non-null path.
            return String.Equals(path1, path2, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Indicates whether the two paths, or their file system resolution paths,
        /// are equal.</summary>
        /// <remarks>This method first determines whether the two <see cref="FileSystemInfo"/>
        /// objects are the same instance.  If they are not, the full path of each
        /// <see cref="FileSystemInfo"/> object is passed to
        /// <see cref="PathsAreEqual(String, String)"/>.</remarks>
        /// <param name="path1">The first path.</param>
        /// <param name="path2">The second path.</param>
        /// <returns><see langword="true"/> if the paths are equal, otherwise
        /// <see langword="false"/>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="path1"/> and
        /// <paramref name="path2"/> cannot be a <see langword="null"/> reference.</exception>
        /// <seealso cref="PathsAreEqual(String, String)"/>
        public static bool PathsAreEqual(DirectoryInfo path1, DirectoryInfo path2)
        {
            if (path1 == null)
                throw new ArgumentNullException("path1");

            if (path2 == null)
                throw new ArgumentNullException("path2");

            // Reference check only; separate instances for the same folder fall through to the
            // full-name comparison.
            if (path1 == path2)
                return true;

            // Compares text only, so "C:\a" and "C:\a\" count as different.
            return PathsAreEqual(path1.FullName, path2.FullName);
        }

        /// <summary>Creates a relative path from one path to another.</summary>
        /// <param name="fromDirectory">Contains the directory that defines the start of the relative
        /// path. It cannot be a <see langword="null"/> reference.</param>
        /// <param name="toPath">Contains the path that defines the endpoint of the relative path.
        /// It cannot be a <see langword="null"/> reference.</param>
        /// <returns>The relative path from <paramref name="fromDirectory"/> to <paramref name="toPath"/>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="fromDirectory"/> and
        /// <paramref name="toPath"/> cannot be a <see langword="null"/> reference.</exception>
        /// <exception cref="ArgumentException"><paramref name="fromDirectory"/> and <paramref name="toPath"/>
        /// do not have a common prefix path.</exception>
        public static string GetRelativePath(string fromDirectory, string toPath)
        {
            if (fromDirectory == null)
                throw new ArgumentNullException("fromDirectory");

            if (toPath == null)
                throw new ArgumentNullException("toPath");

            // Paths on different roots have no relative form, so the target is returned unchanged.
            if (Path.IsPathRooted(fromDirectory)
                && Path.IsPathRooted(toPath)
                && !PathsAreEqual(Path.GetPathRoot(fromDirectory), Path.GetPathRoot(toPath)))
            {
                return toPath;
            }

            StringCollection relativePath = new StringCollection();
            // Splits only on the primary separator; an alternate separator stays inside a segment.
            string[] fromDirectories = fromDirectory.Split(Path.DirectorySeparatorChar);
            string[] toDirectories = toPath.Split(Path.DirectorySeparatorChar);

            // Only the positions both paths have can belong to the common prefix.
            int length = Math.Min(fromDirectories.Length, toDirectories.Length);

            int lastCommonRoot = -1;

            // find common root
            for (int x = 0; x < length; x++)
            {
                if (!PathsAreEqual(fromDirectories[x], toDirectories[x]))
                    break;

                // Holds the index of the last matching segment, so -1 means even the first
                // segments differ.
                lastCommonRoot = x;
            }

            if (lastCommonRoot == -1)
                throw new ArgumentException(String.Format("The paths '{0} and '{1}' do not have a common prefix path.", fromDirectory, toPath));

            // add up down directories
            for (int x = lastCommonRoot + 1; x < fromDirectories.Length; x++)
            {
                // Empty segments from a trailing separator add no "..": "C:\a\b\" to "C:\a\c"
                // gives "..\c".
                if (fromDirectories[x].Length > 0)
                    relativePath.Add("..");
            }

            // add down directories
            for (int x = lastCommonRoot + 1; x < toDirectories.Length; x++)
            {
                // Every remaining target segment is kept, empty ones included.
                relativePath.Add(toDirectories[x]);
            }

            //create relative path
            string[] relativeParts = new String[relativePath.Count];
            relativePath.CopyTo(relativeParts, 0);
            return string.Join(Path.DirectorySeparatorChar.ToString(), relativeParts);
        }

        /// <summary>Modifies a fully qualified path name to use the specified file extension.</summary>
        /// <param name="fullFileName">The fully qualified path name of a file which contains
        /// an extension which will be replaced by the <paramref name="newExtension"/> value.
        /// It cannot be <see langword="null"/> or empty.</param>
        /// <param name="newExtension">The new file extension to use.  It cannot be
        /// <see langword="null"/> or empty.</param>
        /// <returns><paramref name="fullFileName"/> with the <paramref name="newExtension"/> applied
        /// to it.  If <paramref name="newExtension"/> does not start with a period, one is added
        /// before applying it to <paramref name="fullFileName"/>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="newExtension"/>
        /// cannot be null or empty.</exception>
        public static string ReplaceExtension(string fullFileName, string newExtension)
        {
            if (string.IsNullOrEmpty(newExtension))
                throw new ArgumentNullException("newExtension");

            // "txt" and ".txt" give the same result.
            if (newExtension[0] != '.')
                newExtension = "." + newExtension;

            // For a bare root GetDirectoryName returns null, and Combine then throws.
            string dirName = Path.GetDirectoryName(fullFileName);
            string fileName = Path.GetFileNameWithoutExtension(fullFileName);
            return Path.Combine(dirName, fileName + newExtension);
        }

        /// <summary>Ensures that a given path is valid for a directory, and creates a new directory
        /// if one does not exist.</summary>
        /// <param name="path">A string that represents a path on the file system.  It cannot be
        /// a <see langword="null"/> reference.</param>        
        /// <exception cref="ArgumentNullException"><paramref name="path"/> cannot be a <see langword="null"/>
        /// reference.</exception>
        public static void EnsurePathExists(string path)
        {
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
        }

        /// <summary>
        /// Unit suffixes in steps of 1024; the last entry caps the loop so values never run off the
        /// table.
        /// </summary>
        private static readonly string[] _FileFormats = new[] { "{0} bytes", "{0} KB", "{0} MB", "{0} GB", "{0} TB", "{0} PB", "{0} EB", "{0} ZB", "{0} YB" };

        /// <summary>Creates a human-readable representation of a file size.</summary>
        /// <param name="size">The file size in bytes.</param>
        /// <returns>The <paramref name="size"/> parameter as a human-readable string that indicates the
        /// largest file size unit and its formatted value.</returns>
        /// <remarks>Examples of the human-readable string include: <c>34 bytes</c>, <c>356 KB</c>,
        /// <c>120 MB</c>, and <c>28 GB</c>.</remarks>
        /// <example>
        /// <code><![CDATA[
        /// long size = 64500;
        /// string fileSize = PathUtil.GetFileSizeAsString(size);
        /// Console.WriteLine(fileSize); //writes out '62.99 KB'
        /// ]]></code>
        /// </example>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "This argument is validated when the ToString method is called at the end of this method.")]
        public static string GetFileSizeAsString(long size)
        {
            double runningTotal = size;
            int index = 0;

            // Stops dividing at the last unit, so huge values stay in YB rather than indexing past
            // the table.
            while (index < _FileFormats.Length - 1 && runningTotal >= 1024.0)
            {
                // The *100 and /100 cancel out, so each step just divides by 1024: 64500 becomes
                // 62.99 KB.
                runningTotal = (runningTotal * 100.0) / 1024.0 / 100.0;
                index++;
            }

            // Up to two decimals with group separators; negative sizes skip the loop and show as
            // bytes.
            return String.Format(CultureInfo.CurrentCulture, _FileFormats[index], runningTotal.ToString("###,###,##0.##", CultureInfo.CurrentCulture));
        }

        /// <summary>
        /// Checks the drive type for a specified path.
        /// </summary>
        /// <param name="pathName">A path that will be examined to determine the drive type</param>
        /// <returns><c>true</c> if and only if the path is on a network share.</returns>
        public static bool IsPathOnNetworkDrive(string pathName)
        {
            return GetDriveTypeForPath(pathName) == DriveType.Network;
        }

        /// <summary>
        /// Asks WMI for the logical disk whose DeviceID is the drive letter, e.g. "C:".
        /// </summary>
        public static DriveType GetDriveTypeForPath(string pathName)
        {
            var driveType = DriveType.Unknown;
            string driveName = GetDriveNameForPath(pathName);

            // A root with no drive letter is a UNC server share.
            if (driveName.Length == 0)
                return DriveType.Network;

            string managementObjectName = 
                String.Format("Win32_LogicalDisk.DeviceID=\"{0}\"", driveName);

            ManagementObject manObj = new ManagementObject(managementObjectName);
            // Get fetches the object and throws if no disk with that DeviceID exists.
            manObj.Get();

            PropertyData driveTypeProperty = manObj.Properties["DriveType"];
            // A missing value leaves the result Unknown.
            if (driveTypeProperty.Value != null)
                driveType = (DriveType)Convert.ToInt32(driveTypeProperty.Value);

            return driveType;
        }

        public static string GetDriveNameForPath(string pathName)
        {
            // The fully qualified root - i.e. (C:\)
            string rootDirectory = Directory.GetDirectoryRoot(pathName);

            // The index of the colon (i.e. C:)
            int colonIndex = rootDirectory.IndexOf(Path.VolumeSeparatorChar);

            // Chomp it down to (C:)
            return rootDirectory.Substring(0, (colonIndex + 1));
        }
    }
}
