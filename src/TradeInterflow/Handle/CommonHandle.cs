/*
 * Shared helpers for the trade handlers: writing notification rows, and caching the two API tokens
 * read from the Appset table in a static object.
 */
using System;
using CommonUtil;
using Operater.DAL;
using Operater.DbModel;

namespace TradeInterflow.Handle
{
    public class CommonHandle
    {

        /// <summary>
        /// Callers set only Msg, Mark and MsgChannel; this fills the Id, the creation time and
        /// IsSolve 0 before the insert.
        /// </summary>
        public static void RecorderMessage(MessageNotify msg)
        {
            msg.Id = TopUtil.GetId();
            msg.CreateTime = DateTime.Now;
            msg.IsSolve = 0;
            new MessageNotifyDAL().Insert(msg);
        }
        /// <summary>
        /// Static cache shared by both token getters; each platform has its own token and expiry
        /// pair inside it.
        /// </summary>
        public static TopTokenInfo _topToken = new TopTokenInfo();
        public static string GetAliToken()
        {
            // The token is reloaded when it is empty or its expiry has passed. The expiry is set
            // locally to two hours after loading, not taken from the token, and the first Appset
            // row is used.
            if (ExtendUtil.IsNull(_topToken) || ExtendUtil.IsNullOrEmpty(_topToken.aliToken) || _topToken.aliExpireTime <= DateTime.Now)
            {
                Appset token = new AppsetDAL().ListGet(t => t.Id != null)[0];
                _topToken.aliToken = token.AlibabaToken;
                _topToken.aliExpireTime = DateTime.Now.AddHours(2);
                return token.AlibabaToken;
            }

            return _topToken.aliToken;
        }

        public static string GetYzToken()
        {
            // Same reload rule as the 1688 token, but a loaded Yz token is reused for one hour.
            if (ExtendUtil.IsNull(_topToken) || ExtendUtil.IsNullOrEmpty(_topToken.yzToken) || _topToken.yzExpireTime <= DateTime.Now)
            {
                Appset token = new AppsetDAL().ListGet(t => t.Id != null)[0];
                _topToken.yzToken = token.YzToken;
                _topToken.yzExpireTime = DateTime.Now.AddHours(1);
                return token.YzToken;
            }

            return _topToken.yzToken;
        }
        public class TopTokenInfo
        {
            public string aliToken { get; set; }
            public DateTime aliExpireTime { get; set; }
            public string yzToken { get; set; }
            public DateTime yzExpireTime { get; set; }


        }
    }
}
