/*
 * Class attribute holding one read-only message string; subclasses inherit it, and a class may
 * carry it only once.
 */
using System;

namespace Solbetor.Core
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class TaltaLorInfoScriptAttribute : Attribute
    {
        public string Message { get; }

        public TaltaLorInfoScriptAttribute(string message)
        {
            Message = message;
        }
    }
}
