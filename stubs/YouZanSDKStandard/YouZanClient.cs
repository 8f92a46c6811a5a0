// Stand-in for the Youzan open-platform SDK: the platform cannot be reached from here, so each request
// does the platform's work itself, trade details from the JSON files under the OpenApiStubPath setting's youzan/ folder.
using YouZanSDKStandard.Api.Request;
using YouZanSDKStandard.Api.Response;

namespace YouZanSDKStandard.Api
{
    public class YouZanClient
    {
        public static T Execute<T>(BaseRequest<T> request, string accessToken) where T : BaseResponse, new()
        {
            if (string.IsNullOrEmpty(accessToken))
            {
                return new T { success = false, message = "access_token is empty" };
            }
            return request.Run();
        }
    }
}
