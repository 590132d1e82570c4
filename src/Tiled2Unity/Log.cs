using System;

namespace Tiled2Unity
{
    public static class Log
    {
        // these are automatic dll only constants - applications based on Tiled2Unity should use #define's
#if TILED2UNITY_DEBUG_ENABLED
        private static readonly bool Enabled = true;
#else
        private static readonly bool Enabled = true;
#endif

        public static void Report(string msg)
        {
            if (!Enabled)
                return;

            System.Console.WriteLine(msg);
        }

        public static void Report(string fmt, params object[] args)
        {
            var msg = string.Format(fmt, args);
            Report(msg);
        }
    }
}
