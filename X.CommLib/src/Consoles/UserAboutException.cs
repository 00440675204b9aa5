/*
 * Exception that ProcessCtrl.SetStep throws when the user presses Enter during a progress display.
 * It has the usual message, inner-exception and serialization constructors.
 */
using System;
using System.Runtime.Serialization;

namespace X.CommLib.Consoles
{
    [Serializable]
    public class UserAboutException : Exception
    {
        public UserAboutException()
        {
        }

        public UserAboutException(string message) : base(message)
        {
        }

        public UserAboutException(string message, Exception inner) : base(message, inner)
        {
        }

        protected UserAboutException(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
        }
    }
}
