/*
 * Turns a SoapException into a SoapExtendException whose message is only the useful text of the
 * fault's first line; any other exception is returned unchanged. Faults whose code name is Server
 * are expected to carry a '--->' chain, and the text after the first colon of the second segment
 * is used. When that shape is missing, the normal parser is tried instead. Whenever no text can be
 * extracted, the original exception is returned, so a non-null input always yields a non-null
 * result.
 */
using System;
using System.Web.Services.Protocols;

namespace X.CommLib.Net.SOAP
{
    /// <summary>
    /// SOAP异常
    /// </summary>
    public class SoapExceptionHelper
    {
        public static Exception ParsSoapException(Exception exception)
        {
            if (!(exception is SoapException))
            {
                return exception;
            }
            var e = exception as SoapException;
            if (e.Code != null && e.Code.Name == "Server")
            {
                return ParsServerSoapException(e);
            }
            return ParseNoramlSoapException(e);
        }

        private static Exception ParsServerSoapException(SoapException exception)
        {
            var message = exception.Message;
            // Only the first non-empty line is examined; any later lines in the message are
            // ignored.
            var lines = message.Split(new[] {'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);
            if (lines.Length == 0)
            {
                return exception;
            }
            // For example, the line 'System.Web.Services.Protocols.SoapException: Server was
            // unable to process request. ---> System.Exception: Bad id' splits into two segments.
            // The text after the first colon of the second segment gives 'Bad id'.
            var errors = lines[0].Split(new[] {"--->"}, StringSplitOptions.None);
            if (errors.Length < 2)
            {
                return ParseNoramlSoapException(exception);
            }
            var errorMessage = errors[1];
            var index = errorMessage.IndexOf(":", StringComparison.Ordinal);
            if (index == -1)
            {
                return ParseNoramlSoapException(exception);
            }
            errorMessage = errorMessage.Substring(index + 1).Trim();
            return new SoapExtendException(errorMessage, exception);
        }

        private static Exception ParseNoramlSoapException(SoapException exception)
        {
            var message = exception.Message;
            if (string.IsNullOrEmpty(message))
            {
                return exception;
            }
            var lines = message.Split(new[] {'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);
            if (lines.Length == 0)
            {
                return exception;
            }
            var errorMessage = lines[0];
            // The first line must begin with the full SoapException type name and ': '. For
            // example, 'System.Web.Services.Protocols.SoapException: Invalid input' becomes
            // 'Invalid input'.
            if (!errorMessage.StartsWith(typeof (SoapException).FullName + ": "))
            {
                return exception;
            }
            errorMessage = errorMessage.Substring((typeof (SoapException).FullName + ": ").Length);
            return new SoapExtendException(errorMessage, exception);
        }
    }
}
