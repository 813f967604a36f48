using System;
using System.IO;

namespace Tests.UACParts
{
    /// <summary>
    /// A scratch copy of the stand-ins' sample state (stubs/state), named by STUBS_STATE while
    /// the test runs. Tests that use it belong to the "StandInState" collection, which runs them one
    /// at a time.
    /// </summary>
    internal sealed class StandInState : IDisposable
    {
        private readonly string _previous = Environment.GetEnvironmentVariable("STUBS_STATE");

        public StandInState()
        {
            string samples = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(samples, "stubs", "state")))
                samples = Path.GetDirectoryName(samples.TrimEnd(Path.DirectorySeparatorChar));
            samples = Path.Combine(samples, "stubs", "state");
            Folder = Path.Combine(Path.GetTempPath(), "stubs-state-" + Guid.NewGuid().ToString("N"));
            foreach (string file in Directory.GetFiles(samples, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(Folder, file.Substring(samples.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            Environment.SetEnvironmentVariable("STUBS_STATE", Folder);
        }

        public string Folder { get; }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("STUBS_STATE", _previous);
            Directory.Delete(Folder, true);
        }
    }
}
