namespace Operater.DTO
{
    /// <summary>
    /// 有赞推送：msg 为 URL 编码的 JSON
    /// </summary>
    public class YouZanMsgModel
    {
        public string id { get; set; }
        public string type { get; set; }
        /// <summary>
        /// ExtendUtil.ToUrlDecode falls back to UTF-8 when given a null encoding.
        /// </summary>
        public string msg { get; set; }
    }
}
