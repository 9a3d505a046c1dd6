/*
 * Exception type that carries only a message and no extra data.
 */
using System;

namespace ZennoVex.Services.App.Exceptions
{
    public class DumpQueueException : Exception
    {
        public DumpQueueException(string message) : base(message)
        {
            
        }
    }
}
