using System;

namespace Utility
{
    /// <summary>
    /// The machine's clock as Unix time.
    /// </summary>
    public class SystemTime
    {
        /// <summary>
        /// Seconds since 1970 (UTC).
        /// </summary>
        public long systemCurrTime
        {
            get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }

        public long GetCurrMilliseconds()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
    }
}
