// Stand-in for the HMS Hms.Net.Module library (the module-side types LorriVia's SHICP uses):
// IModule, ModuleDetectedEventArgs<T>, ModuleOperationResult and PasswordSecureObject.
// Written from its callers; only the members they use.
using System;

namespace Hms.Net.Module
{
    /// <summary>
    /// A module found on the network. SHICP keeps modules under this type and casts them to the
    /// protocol's own class (ShicpModule) to use them.
    /// </summary>
    public interface IModule
    {
    }

    public class ModuleDetectedEventArgs<T> : EventArgs where T : IModule
    {
        public ModuleDetectedEventArgs(T detectedModule)
        {
            DetectedModule = detectedModule;
        }

        public T DetectedModule { get; }
    }

    /// <summary>
    /// Outcome of an operation sent to a module (configuration, wink).
    /// </summary>
    public enum ModuleOperationResult
    {
        Success,
        Timeout,
        InvalidIPAuthentication
    }

    /// <summary>
    /// The password a module asks for before it takes a configuration or a wink.
    /// </summary>
    public class PasswordSecureObject
    {
        public PasswordSecureObject(string password)
        {
            Password = password ?? "";
        }

        internal string Password { get; }
    }
}
