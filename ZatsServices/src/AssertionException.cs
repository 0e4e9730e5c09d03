using System;

namespace Zats.Services
{
    /// <summary>
    /// The failure of a test assertion.
    /// </summary>
    public class AssertionException : Exception
    {
        public AssertionException(string message)
            : base(message)
        {
        }

        public static void Throw(string format, params object[] args)
        {
            // Without args the text is used as is, so braces in a plain message need no escaping
            // and cause no FormatException.
            throw new AssertionException(args == null || args.Length == 0 ? format : string.Format(format, args));
        }
    }
}
