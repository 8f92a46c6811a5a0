// Stand-in for the 1688 open-platform SDK: the platform cannot be reached from here, so each request
// does the platform's work on the JSON trade files under the OpenApiStubPath setting's 1688/ folder.
using System.Configuration;
using System.IO;
using AlibabaSDK.Request;
using AlibabaSDK.Response;

namespace AlibabaSDK.Api
{
    public class AliabaClient
    {
        public static T Execute<T>(BaseRequest<T> request, string accessToken) where T : BaseResponse, new()
        {
            if (string.IsNullOrEmpty(accessToken))
            {
                return new T { Success = false, ErrorMsg = "access_token is empty" };
            }
            string file = Path.Combine(ConfigurationManager.AppSettings["OpenApiStubPath"], "1688", request.OrderId + ".json");
            if (!File.Exists(file))
            {
                return new T { Success = false, ErrorMsg = "order " + request.OrderId + " not found" };
            }
            return request.Run(file);
        }
    }
}
