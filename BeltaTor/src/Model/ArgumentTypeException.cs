using System;

namespace BeltaTor.Model
{
    /// <summary>
    /// An argument of another type than the one expected (re-linq's exception of that name is no
    /// longer public).
    /// </summary>
    internal class ArgumentTypeException : ArgumentException
    {
        public ArgumentTypeException(string message, string argumentName, Type expectedType, Type actualType)
            : base(string.Format("{0} Expected {1}, got {2}.", message, expectedType, actualType), argumentName)
        {
            ExpectedType = expectedType;
            ActualType = actualType;
        }

        public Type ExpectedType { get; }

        public Type ActualType { get; }
    }
}
