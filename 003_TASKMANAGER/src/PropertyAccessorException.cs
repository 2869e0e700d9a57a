/*
 * Exception that carries just a message, with no inner exception or extra data.
 */
using System;

namespace TASK_MANAGER
{
    public class PropertyAccessorException : Exception
    {
        public PropertyAccessorException(string message) : base(message) { }
    }
}
