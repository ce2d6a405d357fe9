/*
 * Carries the outcome of an operation as an Ok flag, a message and a value, with static helpers
 * that build the common success and failure shapes so callers need not set each field.
 */
using System;

namespace SIGEToPrimavera
{
    public class Result<T>
    {
        private string _Message;
        private bool _Ok;
        private T _Value;

        public Result()
        {
        }

        public string Message
        {
            get
            {
                return _Message;
            }
            set
            {
                _Message = value;
            }
        }

        public bool Ok
        {
            get
            {
                return _Ok;
            }
            set
            {
                _Ok = value;
            }
        }

        public T Value
        {
            get
            {
                return _Value;
            }
            set
            {
                _Value = value;
            }
        }
    }

    public static class Result
    {
        public static Result<T> NewOk<T>(T result)
        {
            return new Result<T>() { Ok = true, Value = result };
        }

        public static Result<bool> NewOk()
        {
            return new Result<bool>() { Ok = true, Value = true };
        }

        public static Result<T> NewError<T>(T result,string message)
        {
            return new Result<T>() { Ok = false, Message=message, Value = result };
        }

        /// <summary>
        /// Uses the exception's full ToString text as the message, which includes its type, message
        /// and stack trace.
        /// </summary>
        public static Result<T> NewError<T>(T result,Exception ex)
        {
            return new Result<T>() { Ok = false, Message = ex.ToString(), Value = result };
        }

        /// <summary>
        /// Builds a failure whose message is the given text followed by " não existe"; for "Aluno"
        /// the message becomes "Aluno não existe" and Value is false.
        /// </summary>
        public static Result<bool> NaoExiste(string message)
        {
            return new Result<bool>(){Ok=false,Message = message + " não existe",Value = false};
        }
    }
}
