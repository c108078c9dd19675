/*
 * Exception that carries a plain text description, usable only inside this assembly.
 */
using System;

namespace ClipperLib
{
    internal class ClipperException : Exception
    {
        public ClipperException(string description) : base(description) {}
    }
}
