using System.Collections.Generic;

namespace Operator.Infrastructure.Dto 
{
    /// <summary>
    /// Operation result DTO
    /// </summary>
    public class JsonOperationResult
    {
        /// <summary>
        /// Alias for initializing of this class
        /// </summary>
        public JsonOperationResult()
        {
            // Starts with empty strings rather than null, so callers can check the text without a
            // null test.
            Error = string.Empty;
            Warning = string.Empty;
            Message = string.Empty;
        }

        public static JsonOperationResult CreateError(string errorText)
        {
            // Result 1 means error; the text goes into Error.
            return new JsonOperationResult { Result = 1, Error = errorText };
        }

        public static JsonOperationResult CreateSuccess(string message = "")
        {
            // Result 0 means success.
            return new JsonOperationResult { Result = 0, Message = message };
        }

        public static JsonOperationResult Create(bool success, string errorText)
        {
            // The same text goes into Message on success and into Error on failure. Result code 2
            // (warning) is never produced by these factory methods.
            return success
                ? new JsonOperationResult { Result = 0, Message = errorText }
                : new JsonOperationResult { Result = 1, Error = errorText };
        }

        /// <summary>
        /// Error message
        /// </summary>
        public string Error { get; set; }

        /// <summary>
        /// Warning  main message
        /// </summary>
        public string Warning { get; set; }

        /// <summary>
        /// Warning  main message
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 0 - OK, 1 - Error , 2 - Warning
        /// </summary>
        public int Result { get; set; }

        /// <summary>
        /// Any object to send back
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Список ключ /значение. Если значение - строка, то просто вывести. Если гуид- то вывести с ссылкой.
        /// </summary>
        public IList<KeyValuePair<string, string>> Validations { get; set; }

    }
}
