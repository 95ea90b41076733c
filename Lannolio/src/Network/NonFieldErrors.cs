using System;
using System.Collections.Generic;

namespace Lannolio.Network
{
    /// <summary>
    /// The body of a 400 reply that is not about one field.
    /// </summary>
    public class NonFieldErrors
    {
        public List<string> non_field_errors;
    }

    public class RestServiceException : Exception
    {
        public RestServiceException(string message) : base(message)
        {
        }
    }
}
