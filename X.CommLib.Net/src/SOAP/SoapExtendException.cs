/*
 * Exception that carries a simplified SOAP fault message and keeps the original SoapException as
 * its inner exception. The protected constructor lets the serializable type be rebuilt from
 * serialized data.
 */
using System;
using System.Runtime.Serialization;
using System.Web.Services.Protocols;

namespace X.CommLib.Net.SOAP
{
    /// <summary>
    /// SOAP异常
    /// </summary>
    [Serializable]
    public class SoapExtendException : Exception
    {
        public SoapExtendException(string message, SoapException inner) : base(message, inner)
        {
        }

        protected SoapExtendException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
