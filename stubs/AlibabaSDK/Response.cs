// Stand-in for the 1688 open-platform SDK's responses (see AliabaClient.cs).
using AlibabaSDK.Domain;

namespace AlibabaSDK.Response
{
    public class BaseResponse
    {
        public bool Success { get; set; }
        public string ErrorMsg { get; set; }
    }

    public class AlibabaTradeDetailGetResponse : BaseResponse
    {
        public AlibabaTradeDetailDomain result { get; set; }
    }

    public class AlibabaTradeCancelResponse : BaseResponse
    {
    }
}
