using System.IO;

namespace Core.Services
{
    /// <summary>
    /// Contract implemented on each platform. Every member takes one path string. The two existence
    /// checks answer with a bool, and OpenFile and CreateFile return a Stream to the caller.
    /// </summary>
    public interface IFileManager
    {
        /// <summary>
        /// Check if directory exists in the provided location
        /// </summary>
        /// <returns><c>true</c>, if exists was directoryed, <c>false</c> otherwise.</returns>
        /// <param name="path">Path.</param>
        bool DirectoryExists(string path);

        /// <summary>
        /// Create Directory on the provided local applicationd data
        /// </summary>
        /// <param name="path">Path.</param>
        void CreateDirectory(string path);




        /// <summary>
        /// Opens the file.
        /// </summary>
        /// <returns>The file.</returns>
        /// <param name="path">Path.</param>
        Stream OpenFile(string path);

        /// <summary>
        /// Creates the file.
        /// </summary>
        /// <returns>The file.</returns>
        /// <param name="path">Path.</param>
        Stream CreateFile(string path);

        /// <summary>
        /// Determines if the file exists in the directory
        /// </summary>
        /// <returns><c>true</c>, if exists was filed, <c>false</c> otherwise.</returns>
        /// <param name="path">Path.</param>
        bool FileExists(string path);

        /// <summary>
        /// Deletes the file form the provided location
        /// </summary>
        /// <param name="path">Path.</param>
        void DeleteFile(string path);

        /// <summary>
        /// Deletes the directory, parent directories and all files at the same location.
        /// </summary>
        /// <param name="path">Path.</param>
        void DeleteDirectory(string path);
    }
}
