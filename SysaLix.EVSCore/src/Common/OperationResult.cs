/*
 * Carries the outcome of an operation as a success flag, a message, a code and an optional
 * exception; the generic form adds a Data payload. Each shorter constructor chains down to the
 * four-argument one, filling an omitted message or code with an empty string and an omitted
 * exception with null.
 */
using System;

namespace SysaLix.EVSCore.Common
{
    public class OperationResult
    {
        public bool Success { get; set; }

        public string Message { get; set; } = string.Empty;

        public string Code { get; set; } = string.Empty;

        public Exception Error { get; set; }

        public OperationResult()
        {

        }

        public OperationResult(bool success) : this(success, "")
        { }

        public OperationResult(bool success, string message) : this(success, message, "")
        {
        }

        public OperationResult(bool success, string message, string code) : this(success, message, code, null)
        {
        }

        public OperationResult(bool success, string message, string code, Exception error)
        {
            Success = success;
            // Values are stored as given, so passing null here replaces the empty-string defaults.
            Message = message;
            Code = code;
            Error = error;
        }
    }

    public class OperationResult<T> : OperationResult, IDisposable
    {
        public T Data { get; set; }

        /// <summary>
        /// Data is disposed only when it implements IDisposable, such as a Bitmap; other payloads
        /// are left alone.
        /// </summary>
        public void Dispose()
        {
            if (Data is IDisposable disposable)
                disposable.Dispose();
        }

        public OperationResult()
        {

        }

        public OperationResult(bool success) : base(success, "")
        { }

        public OperationResult(bool success, string message) : base(success, message, "")
        {

        }

        public OperationResult(bool success, string message, string code) : base(success, message, code, null)
        {

        }

        public OperationResult(bool success, string message, string code, Exception error) : base(success, message, code, error)
        {

        }
    }
}
