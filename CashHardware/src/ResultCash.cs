/*
 * Carries the outcome of an operation as a success flag, a message, an optional payload in Dados
 * and a Cancel flag. The static factories build each shape: Error results have Ok false and carry
 * the given text, while Ok results get an empty Message unless the last NewOk overload supplies
 * one.
 */
namespace CashHardware
{
    using System;
    
    /// <summary>
    /// Descreve o resultado do metodo Invoke
    /// </summary>
    public class ResultCash
    {
        private bool _Ok;
        private string _Message;
        private bool _cancel;

        private object _dados;

        public bool Ok
        {
            get { return _Ok; }
            set { _Ok = value; }
        }

        /// <summary>
        /// Derived from _Ok with no field of its own, so setting Ok also flips NotOk.
        /// </summary>
        public bool NotOk
        {
            get { return !_Ok; }
        }

        public string Message
        {
            get { return _Message; }
            set { _Message = value; }
        }

        public bool Cancel
        {
            get { return _cancel; }
            set { _cancel = value; }
        }

        public object Dados
        {
            get { return _dados; }
            set { _dados = value; }
        }

        /// <summary>
        /// Cria retorno com erro
        /// </summary>
        public static ResultCash Error(string message)
        {
            ResultCash res = new ResultCash();
            res.Ok = false;
            res.Message = message;

            return res;
        }

        public static ResultCash Error(string message, object dados)
        {
            ResultCash res = new ResultCash();
            res.Ok = false;
            res.Message = message;
            res._dados = dados;
            return res;
        }

        /// <summary>
        /// The text goes through String.Format, so braces in format must match values. A call like
        /// Error("msg", obj) with one non-array object binds to the (string, object) overload
        /// instead, and Error("msg") binds to Error(string).
        /// </summary>
        public static ResultCash Error(string format, params object[] values)
        {
            return Error(String.Format(format, values));
        }

        public static ResultCash NewOk()
        {
            ResultCash res = new ResultCash();
            res.Ok = true;
            res.Message = "";
            return res;
        }

        public static ResultCash NewOk(object dados)
        {
            ResultCash res = new ResultCash();
            res.Ok = true;
            res.Dados = dados;
            res.Message = "";
            return res;
        }

        /// <summary>
        /// Ok stays true, so a caller that checks only Ok or NotOk treats a cancelled result as
        /// success.
        /// </summary>
        public static ResultCash NewOkCancel(object dados = null)
        {
            ResultCash res = new ResultCash();
            res.Ok = true;
            res.Dados = dados;
            res.Message = "";
            res.Cancel = true;
            return res;
        }

        public static ResultCash Error(Exception ex)
        {
            // ToString gives the exception type, message and stack trace, not just ex.Message.
            return Error(ex.ToString());
        }

        public static ResultCash NewOk(object dados, string msg)
        {
            ResultCash res = new ResultCash();
            res.Ok = true;
            res.Dados = dados;
            res.Message = msg;
            return res;
        }
    }
}
