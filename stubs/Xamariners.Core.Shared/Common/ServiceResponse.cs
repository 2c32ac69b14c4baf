// Stand-in for Xamariners.Core.Shared: the response wrapper every service returns.
using Xamariners.Core.Shared.Common.Enum;

namespace Xamariners.Core.Shared.Common.Helpers
{
    /// <summary>
    /// A new response is OK with no data. On success Message may carry a value such as the session
    /// token, so it plays no part in IsOK.
    /// </summary>
    public class ServiceResponse<T>
    {
        public T Data { get; set; }
        public string Message { get; set; }
        public string ErrorMessage { get; set; }
        public ServiceErrorType ServiceErrorType { get; set; }

        public bool IsOK()
        {
            return ServiceErrorType == ServiceErrorType.None && string.IsNullOrEmpty(ErrorMessage);
        }

        public T GetData()
        {
            return Data;
        }

        /// <summary>
        /// Returns the data of an OK response, or defaultValue when it failed or holds null.
        /// </summary>
        public T GetData(T defaultValue)
        {
            return IsOK() && Data != null ? Data : defaultValue;
        }

        public TData GetData<TData>()
        {
            return Data is TData data ? data : default(TData);
        }

        public TData GetData<TData>(TData defaultValue)
        {
            return IsOK() && Data is TData data ? data : defaultValue;
        }
    }

    public static class MiscHelpers
    {
        /// <summary>
        /// Wraps data, null included, in an OK response.
        /// </summary>
        public static ServiceResponse<T> AsServiceResponse<T>(this T data)
        {
            return new ServiceResponse<T> { Data = data };
        }

        /// <summary>
        /// Carries the status and error of source into a response of another data type, with no
        /// data. A non-empty message replaces the source's Message.
        /// </summary>
        public static ServiceResponse<TTo> ToServiceResponse<TFrom, TTo>(this ServiceResponse<TFrom> source, string message = null)
        {
            return new ServiceResponse<TTo>
            {
                Message = string.IsNullOrEmpty(message) ? source.Message : message,
                ErrorMessage = source.ErrorMessage,
                ServiceErrorType = source.ServiceErrorType
            };
        }
    }
}
