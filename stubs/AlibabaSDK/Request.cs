// Stand-in for the 1688 open-platform SDK's requests (see AliabaClient.cs).
using System.IO;
using AlibabaSDK.Domain;
using AlibabaSDK.Response;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AlibabaSDK.Request
{
    public abstract class BaseRequest<T>
    {
        internal abstract string OrderId { get; }

        /// <summary>Answers the request from the order's trade file.</summary>
        internal abstract T Run(string file);
    }

    public class AlibabaTradeDeatilGetRequest : BaseRequest<AlibabaTradeDetailGetResponse>
    {
        public string orderId { get; set; }
        public string webSite { get; set; }

        internal override string OrderId => orderId;

        internal override AlibabaTradeDetailGetResponse Run(string file)
        {
            var result = JsonConvert.DeserializeObject<AlibabaTradeDetailDomain>(File.ReadAllText(file));
            return new AlibabaTradeDetailGetResponse { Success = true, result = result };
        }
    }

    public class AlibabaTradeCancelRequest : BaseRequest<AlibabaTradeCancelResponse>
    {
        public string webSite { get; set; }
        public string tradeID { get; set; }
        public string cancelReason { get; set; }

        internal override string OrderId => tradeID;

        /// <summary>
        /// This stub only rewrites baseInfo.status to cancel in the order's JSON file and always
        /// reports success. It never reads cancelReason or webSite, whereas the platform call sends
        /// them with the request.
        /// </summary>
        internal override AlibabaTradeCancelResponse Run(string file)
        {
            JObject trade = JObject.Parse(File.ReadAllText(file));
            trade["baseInfo"]["status"] = "cancel";
            File.WriteAllText(file, trade.ToString());
            return new AlibabaTradeCancelResponse { Success = true };
        }
    }
}
