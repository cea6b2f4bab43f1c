using System;
using System.IO;
using System.Threading.Tasks;

namespace PlatformHelpers
{
    /// <summary>
    /// Reads and writes the app's files in its private data folder
    /// </summary>
    public static class FileHelper
    {
        static string PathOf(string filename)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), filename);
        }

        public static Task<bool> ExistsAsync(string filename)
        {
            return Task.FromResult(File.Exists(PathOf(filename)));
        }

        /// <summary>
        /// Returns the text of the file, or an empty string when there is no such file
        /// </summary>
        public static async Task<string> ReadTextAsync(string filename)
        {
            string path = PathOf(filename);
            if (!File.Exists(path))
            {
                return "";
            }

            return await File.ReadAllTextAsync(path);
        }

        public static async Task WriteTextAsync(string filename, string text)
        {
            string path = PathOf(filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            await File.WriteAllTextAsync(path, text);
        }

        public static Task DeleteFileAsync(string filename)
        {
            File.Delete(PathOf(filename));
            return Task.CompletedTask;
        }
    }
}
