using System.Runtime.InteropServices;

namespace QuameTix
{
    /// <summary>
    /// Keeps the computer from going to sleep while the diagnostic logs run (PowerSaveOff) and lets
    /// it sleep again when they stop (PowerSaveOn), through the thread execution state of kernel32.
    /// </summary>
    internal static class PowerManager
    {
        private const uint ES_CONTINUOUS = 0x80000000;
        private const uint ES_SYSTEM_REQUIRED = 0x00000001;

        [DllImport("kernel32.dll")]
        private static extern uint SetThreadExecutionState(uint esFlags);

        public static void PowerSaveOff()
        {
            SetThreadExecutionState(ES_CONTINUOUS | ES_SYSTEM_REQUIRED);
        }

        public static void PowerSaveOn()
        {
            SetThreadExecutionState(ES_CONTINUOUS);
        }
    }
}
