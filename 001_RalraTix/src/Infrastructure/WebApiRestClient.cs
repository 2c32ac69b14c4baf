using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PCLAppConfig;
using RalraTix.Common.Interfaces;
using RalraTix.Interfaces;
using Xamariners.Core.Shared.Common.Enum;
using Xamariners.Core.Shared.Common.Helpers;
using Xamariners.Core.Shared.Common.Logger;
using Xamariners.Core.Shared.Service.Interface.Providers;

namespace RalraTix.Infrastructure
{
    /// <summary>
    /// Posts each action to {api.endpoint}{action} as a WebApiRequestContent carrying the current
    /// token, and turns the ResponseContent reply into a ServiceResponse: the reply's token goes to
    /// Message and an error's text to ErrorMessage. A failure of any kind comes back as a failed
    /// response, never as an exception.
    /// </summary>
    public class WebApiRestClient : IWebApiRestClient
    {
        private static readonly HttpClient HttpClient = new HttpClient();
        private static readonly JsonSerializerSettings ReadSettings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };
        private readonly ICredentialsProvider _credentialsProvider;
        private readonly IRalraTixClientState _state;
        private readonly ILogger _logger;

        public WebApiRestClient(ICredentialsProvider credentialsProvider, IRalraTixClientState state, ILogger logger)
        {
            _credentialsProvider = credentialsProvider;
            _state = state;
            _logger = logger;
        }

        public int StatusCode { get; set; }

        public Task<ServiceResponse<TResult>> PostAsync<TResult>(Dictionary<string, object> parameters, [CallerMemberName] string action = null) where TResult : class
        {
            // Null parameters post no body at all; an empty dictionary still sends the envelope.
            return SendAsync<TResult>(action, parameters == null ? null : JsonConvert.SerializeObject(parameters));
        }

        public Task<ServiceResponse<TResult>> PostAsync<TBody, TResult>(TBody parameter, [CallerMemberName] string action = null) where TResult : class
        {
            return SendAsync<TResult>(action, JsonConvert.SerializeObject(parameter));
        }

        private async Task<ServiceResponse<TResult>> SendAsync<TResult>(string action, string data) where TResult : class
        {
            try
            {
                var url = ConfigurationManager.AppSettings["api.endpoint"].TrimEnd('/') + "/" + action;
                // The provider's token first, then the member token and the guest token of the
                // client state: SignIn clears the provider's token just before MemberLogin.
                var token = _credentialsProvider.AuthToken?.AccessToken ?? _state.AuthToken?.AccessToken ?? _state.SessionToken?.AccessToken;
                var content = data == null ? null : new StringContent(JsonConvert.SerializeObject(
                    new WebApiRequestContent { Header = new Header { Token = token }, Data = data }), Encoding.UTF8, "application/json");
                using (var response = await HttpClient.PostAsync(url, content).ConfigureAwait(false))
                {
                    StatusCode = (int)response.StatusCode;
                    var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    var reply = Read<ResponseContent>(body);
                    var replyToken = reply?.HeaderString == null ? reply?.Header?.Token
                        : reply.HeaderString.TrimStart().StartsWith("{") ? Read<Header>(reply.HeaderString)?.Token : reply.HeaderString;
                    if (response.IsSuccessStatusCode && reply != null && reply.Status >= 200 && reply.Status < 300)
                    {
                        return new ServiceResponse<TResult> { Data = ConvertData<TResult>(reply.Data), Message = replyToken };
                    }

                    var error = reply?.Data is JObject errorObject ? errorObject.ToObject<ResponseError>()
                        : reply?.Data is string errorText && errorText.TrimStart().StartsWith("{") ? Read<ResponseError>(errorText) : null;
                    var message = error?.Error ?? reply?.Data as string ?? (string.IsNullOrEmpty(body) ? response.ReasonPhrase : body);
                    _logger.LogAction(new Exception(message), LogType.Error, $"{action} {error?.Remedy} {error?.Solution}");
                    var authentication = error?.Severity == ResponseErrorSeverity.InvalidCredentialsOrSessionExpired
                        || StatusCode == 401 || StatusCode == 403;
                    return new ServiceResponse<TResult>
                    {
                        ErrorMessage = message,
                        ServiceErrorType = authentication ? ServiceErrorType.AuthenticationException : ServiceErrorType.Error,
                        Message = replyToken
                    };
                }
            }
            catch (Exception ex)
            {
                _logger.LogAction(ex, LogType.Error, action);
                return new ServiceResponse<TResult> { ErrorMessage = ex.Message, ServiceErrorType = ServiceErrorType.Error };
            }
        }

        /// <summary>
        /// Null when the text is not JSON of that shape.
        /// </summary>
        private static T Read<T>(string json) where T : class
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json, ReadSettings);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        /// <summary>
        /// The reply's data is a JToken, a primitive or null. A string stands for the JSON text of
        /// the value, except for string results and byte arrays (base64).
        /// </summary>
        private static TResult ConvertData<TResult>(object data) where TResult : class
        {
            if (data == null || data is TResult)
            {
                return data as TResult;
            }
            if (typeof(TResult) == typeof(string))
            {
                return (TResult)(object)(data is JToken token ? token.ToString(Formatting.None) : Convert.ToString(data, CultureInfo.InvariantCulture));
            }
            if (data is string text)
            {
                return typeof(TResult) == typeof(byte[]) ? (TResult)(object)Convert.FromBase64String(text) : JsonConvert.DeserializeObject<TResult>(text);
            }
            return (data as JToken ?? JToken.FromObject(data)).ToObject<TResult>();
        }
    }
}
