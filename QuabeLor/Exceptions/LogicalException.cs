using System;

namespace QuabeLor.Exceptions
{
    /// <summary>An error in what the caller asked for.</summary>
    public class LogicalException : Exception
    {
        public LogicalException(string message) : base(message) { }

        public static void CheckNull(object value, string name)
        {
            if (value == null) throw new LogicalException("O parâmetro " + name + " não pode ser nulo");
        }
    }
}
