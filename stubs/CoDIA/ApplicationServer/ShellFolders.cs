// Stand-in for the Windows shell folders the modules read from the registry (under Mono the
// registry is Mono's own and empty): the start sets "Common Documents" to the user's documents
// folder where it is not set.
using System;
using Microsoft.Win32;

namespace CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ApplicationModuleBuilder
{
    internal static class ShellFolders
    {
        private const string Key = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders";

        internal static void Provide()
        {
            using (RegistryKey folders = Registry.LocalMachine.CreateSubKey(Key))
            {
                if (folders.GetValue("Common Documents") == null)
                {
                    folders.SetValue("Common Documents", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                }
            }
        }
    }
}
