/*
 * Contract for running SQL with an optional parameter object, returning affected-row counts or
 * typed rows, and for grouping several calls into one transaction.
 */
using System;
using System.Collections.Generic;

namespace DbAccess
{
    public interface ISysSqlHelper
    {
        int Execute(string sql, object param = null);

        List<T> Query<T>(string sql, object param = null);

        /// <summary>
        /// 事务：action 内的执行共用一个事务，结束时提交，异常时回滚
        /// </summary>
        void UseTran(Action action);
    }
}
