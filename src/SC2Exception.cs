/*
 * Exception carrying a numeric error id next to its message; SC2Provider casts the native
 * ErrorCode into it when card encoding fails.
 */
using System;

namespace SC2
{
    public class SC2Exception : Exception
    {
        int errId = -1;
        public int ErrorId {
            get { return errId; }
        }

        public SC2Exception(int errorId, string message) : base(message)
        {
            errId = errorId;
        }

        public SC2Exception(int errorId, string message, Exception innerException) : base(message, innerException)
        {
            errId = errorId;
        }
    }
}
