using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UCS.Tests
{
    /// <summary>
    /// Writes settings files into the INI folder the library reads (INI under the test's base directory)
    /// </summary>
    internal static class TestINI
    {
        public static string Folder
        {
            // Resolves INI beside the test binaries, recomputed on every call.
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "INI"); }
        }

        public static string PathOf(string inFileName)
        {
            return Path.Combine(Folder, inFileName);
        }

        public static void Write(string inFileName, params string[] inLines)
        {
            // Creates the folder first because WriteAllLines does not. The file is overwritten on
            // each call.
            Directory.CreateDirectory(Folder);
            File.WriteAllLines(PathOf(inFileName), inLines);
        }

        public static string Read(string inFileName)
        {
            return File.ReadAllText(PathOf(inFileName));
        }
    }
}
