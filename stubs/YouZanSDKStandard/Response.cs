// Stand-in for the Youzan open-platform SDK's responses (see YouZanClient.cs).
using System.Collections.Generic;
using YouZanSDKStandard.Api.Domain;

namespace YouZanSDKStandard.Api.Response
{
    public class BaseResponse
    {
        public bool success { get; set; }
        public string message { get; set; }
    }

    public class YouZanTradeDetailGetResponse : BaseResponse
    {
        public TradeDetailResult data { get; set; }
    }

    /// <summary>
    /// data: each source mapped to its plain text
    /// </summary>
    public class YouZanSecretDecryptBatchResponse : BaseResponse
    {
        public Dictionary<string, string> data { get; set; }
    }
}
