// Stand-in for the Youzan open-platform SDK's requests (see YouZanClient.cs).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using YouZanSDKStandard.Api.Domain;
using YouZanSDKStandard.Api.Response;

namespace YouZanSDKStandard.Api.Request
{
    public abstract class BaseRequest<T>
    {
        internal abstract T Run();
    }

    public class YouZanTradeDetailGetRequest : BaseRequest<YouZanTradeDetailGetResponse>
    {
        public string tid { get; set; }

        internal override YouZanTradeDetailGetResponse Run()
        {
            string file = Path.Combine(ConfigurationManager.AppSettings["OpenApiStubPath"], "youzan", tid + ".json");
            if (!File.Exists(file))
            {
                return new YouZanTradeDetailGetResponse { success = false, message = "trade " + tid + " not found" };
            }
            return new YouZanTradeDetailGetResponse { success = true, data = JsonConvert.DeserializeObject<TradeDetailResult>(File.ReadAllText(file)) };
        }
    }

    /// <summary>
    /// Batch decrypt: the stand-in's encrypted form is $ + Base64(UTF-8 text) + $; other text comes back unchanged.
    /// </summary>
    public class YouZanSecretDecryptBatchRequest : BaseRequest<YouZanSecretDecryptBatchResponse>
    {
        public List<string> sources { get; set; }

        internal override YouZanSecretDecryptBatchResponse Run()
        {
            return new YouZanSecretDecryptBatchResponse { success = true, data = sources.Distinct().ToDictionary(s => s, Decrypt) };
        }

        private static string Decrypt(string source)
        {
            var bytes = new byte[source.Length];
            if (source.Length > 2 && source[0] == '$' && source[^1] == '$' && Convert.TryFromBase64String(source[1..^1], bytes, out int count))
            {
                return Encoding.UTF8.GetString(bytes, 0, count);
            }
            return source;
        }
    }
}
