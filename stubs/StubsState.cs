// The stand-ins' state folder: the folder named by the environment variable STUBS_STATE
// (samples in stubs/state; the start command copies them to a scratch folder, tests make their own).
using System;
using System.IO;

namespace Stubs
{
    internal static class StubsState
    {
        public static string Folder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("STUBS_STATE");
                if (string.IsNullOrEmpty(folder))
                    throw new InvalidOperationException("STUBS_STATE does not name the stand-ins' state folder.");
                return folder;
            }
        }

        public static string PathOf(string fileName) => Path.Combine(Folder, fileName);
    }
}
