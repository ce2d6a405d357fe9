/*
 * Carries an operation's outcome as an Ok flag, a message, a cancel flag and loose data, built by
 * static factories. Result<T> adds a typed Value, and the Do methods turn an entity's insert,
 * update or save into an ok result or its error message.
 */
using System;

namespace QuabeLor
{
    /// <summary>
    /// Inside namespace QuabeLor and the namespaces nested in it, a Func&lt;T&gt; with one type
    /// argument names this delegate before the System one that the using directive brings in.
    /// </summary>
    public delegate T Func<T>();

    /// <summary>The outcome of an operation (the same design as CashHardware.ResultCash).</summary>
    public class Result
    {
        public bool Ok { get; set; }

        public string Message { get; set; }

        public bool Cancel { get; set; }

        public object Dados { get; set; }

        public bool NotOk
        {
            get { return !Ok; }
        }

        public static Result Error(string message)
        {
            return new Result { Ok = false, Message = message };
        }

        public static Result Error(Exception ex)
        {
            return Error(ex.Message);
        }

        public static Result NewOk()
        {
            return new Result { Ok = true, Message = "" };
        }

        public static Result IDInvalido(long id, string name)
        {
            return Error(name + " inválido: " + id);
        }

        /// <summary>Inserts the entity: ok, or its error.</summary>
        public static Result DoInsert(Data.IDBEntityBase entity)
        {
            // Insert counts as done only when it returns more than zero.
            return entity.Insert() > 0 ? NewOk() : Error(entity.ErrorMsg());
        }

        /// <summary>Saves the entity: ok, or its error.</summary>
        public static Result DoUpdateOrInsert(Data.IDBEntityBase entity)
        {
            return entity.UpdateOrInsert() ? NewOk() : Error(entity.ErrorMsg());
        }

        /// <summary>Updates the entity: ok, or its error.</summary>
        public static Result DoUpdate(Data.IDBEntityBase entity)
        {
            return entity.Update() ? NewOk() : Error(entity.ErrorMsg());
        }
    }

    /// <summary>A Result that carries a value.</summary>
    public class Result<T> : Result
    {
        public T Value { get; set; }

        /// <summary>
        /// Hides the base factory so callers of Result&lt;T&gt; get the typed result back. Value
        /// stays at default(T).
        /// </summary>
        public new static Result<T> Error(string message)
        {
            return new Result<T> { Ok = false, Message = message };
        }

        public new static Result<T> Error(Exception ex)
        {
            return Error(ex.Message);
        }

        public static Result<T> NewOk(T value)
        {
            return new Result<T> { Ok = true, Message = "", Value = value };
        }
    }
}
