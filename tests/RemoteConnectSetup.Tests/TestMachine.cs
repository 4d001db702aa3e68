using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RemoteConnectSetup.Tests {
    /// <summary>
    /// The machine the tests scan: the sample WMI repository, and a Mono registry of the tests' own
    /// (MONO_REGISTRY_PATH is read at the process's first registry access).
    /// </summary>
    internal static class TestMachine {
        public static readonly string Repository = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "repository.xml");

        static TestMachine() {
            string registry = Path.Combine(Path.GetTempPath(), "rcs-registry-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(registry);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
        }

        /// <summary>Points WMI at the sample repository and empties the test registry.</summary>
        public static void Reset() {
            Environment.SetEnvironmentVariable("WMI_REPOSITORY", Repository);
            Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE", false);
            Registry.LocalMachine.DeleteSubKeyTree("SYSTEM", false);
        }

        /// <summary>Sets a value under HKEY_LOCAL_MACHINE, creating its key.</summary>
        public static void Set(string key, string name, object value) {
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(key)) {
                k.SetValue(name, value);
            }
        }

        /// <summary>Runs the program, built beside the tests, under Mono; gives its exit code.</summary>
        public static int RunProgram(out string output) {
            ProcessStartInfo start = new ProcessStartInfo("mono", "RemoteConnectSetup.exe") {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            using (Process program = Process.Start(start)) {
                output = program.StandardOutput.ReadToEnd();
                program.WaitForExit();
                return program.ExitCode;
            }
        }
    }
}
