/*
 * Carries the outcome of an operation as a flag, a message and optional data. The private
 * constructor means instances come only from the static factories, and after creation nothing
 * outside the class can change them.
 */
using System;

namespace MDBinterfaceBusiness
{
  public class BoolResult
  {
    public  bool Ok {get; private set;}
    public string Message {get; private set;}
    public object Data {get; private set;}

    private BoolResult() {}

    public static BoolResult Error(string message) {
      BoolResult errorResult = new BoolResult();
      errorResult.Message = message;
      errorResult.Ok = false;
      return errorResult;
    }

    public static BoolResult NewOk(string message) {
      BoolResult okResult = new BoolResult();
      okResult.Message = message;
      okResult.Ok = true;
      return okResult;
    }

    public static BoolResult NewOk(string message, object data) {
      BoolResult okResult = new BoolResult();
      okResult.Message = message;
      okResult.Data = data;
      okResult.Ok = true;
      return okResult;
    }

    /// <summary>
    /// Uses the exception's full ToString text, so the message includes the exception type and
    /// stack trace.
    /// </summary>
    internal static BoolResult Error(Exception ex) {
      return Error( ex.ToString() );
    }
  }
}
