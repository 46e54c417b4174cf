/*
 * Exception that wraps a failure to fetch or parse a web service response.
 */
using System;

namespace ZallaRia.Spotify.Core
{
    public class SpotifyCommunicationException : Exception
    {
        public SpotifyCommunicationException()
            : base()
        {
        }

        /// <summary>
        /// Sets an empty message, so the cause is read from InnerException.
        /// </summary>
        public SpotifyCommunicationException(Exception innerException)
            : base("", innerException)
        {
        }

        public SpotifyCommunicationException(String message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
