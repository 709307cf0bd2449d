// Stand-in for the Windows Script Host COM object (WshShell), which has no COM server here:
// CreateShortcut returns a shortcut whose Save writes its target, working folder and
// description as plain text to the shortcut's path.
using System.IO;

namespace IWshRuntimeLibrary
{
    public class WshShell
    {
        public object CreateShortcut(string pathLink)
        {
            return new WshShortcut(pathLink);
        }

        private sealed class WshShortcut : IWshShortcut
        {
            public WshShortcut(string fullName)
            {
                FullName = fullName;
            }

            public string FullName { get; }

            public string Description { get; set; }

            public string TargetPath { get; set; }

            public string WorkingDirectory { get; set; }

            // The interface's vtable gaps stand for the shortcut members that the program doesn't call.
            public void _VtblGap1_2() { }

            public void _VtblGap2_5() { }

            public void _VtblGap3_2() { }

            public void _VtblGap4_1() { }

            public void Save()
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FullName));
                File.WriteAllLines(FullName, new[]
                {
                    "[Shortcut]",
                    "TargetPath=" + TargetPath,
                    "WorkingDirectory=" + WorkingDirectory,
                    "Description=" + Description
                });
            }
        }
    }
}
