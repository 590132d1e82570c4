/*
 * Logs a Begin line with the message when built and a matching End line when disposed. That
 * pairing makes it fit a using block that brackets a piece of work.
 */
using UnityEngine;
using System;

namespace Tiled2Unity
{
    public class Logger : IDisposable
    {
        private readonly string message;

        public Logger(string fmt, params object[] args)
            : this(string.Format(fmt, args))
        {
        }

        public Logger(string message)
        {
            this.message = message;
            Log.Report("[Tiled2Unity]Begin: {0}", message);
        }

        public void Dispose()
        {
            Log.Report("[Tiled2Unity]End: {0}", message);
        }
    }
}
