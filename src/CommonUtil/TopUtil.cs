/*
 * Returns a new random GUID as 32 hex digits with no hyphens.
 */
using System;

namespace CommonUtil
{
    public class TopUtil
    {
        /// <summary>
        /// 生成唯一Id
        /// </summary>
        public static string GetId()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
