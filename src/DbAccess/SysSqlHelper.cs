/*
 * Runs Dapper commands against MySQL, with one shared instance per connection-string name. Each
 * call opens its own connection unless UseTran has stored a transaction in the AsyncLocal slot. In
 * that case the call runs on that transaction's connection, so every statement inside the action
 * commits or rolls back together. A nested UseTran call joins the outer transaction.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Threading;
using Dapper;
using MySqlConnector;

namespace DbAccess
{
    public class SysSqlHelper : ISysSqlHelper
    {
        private static readonly ConcurrentDictionary<string, SysSqlHelper> _helpers = new ConcurrentDictionary<string, SysSqlHelper>();
        private readonly string _connectionString;
        /// <summary>
        /// AsyncLocal scopes the transaction to the current async flow. Concurrent callers of the
        /// shared instance therefore never pick up each other's transaction.
        /// </summary>
        private readonly AsyncLocal<MySqlTransaction> _tran = new AsyncLocal<MySqlTransaction>();

        private SysSqlHelper(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// 按 connectionStrings 的名称取数据库，同名共用一个实例（与其事务）
        /// </summary>
        public static ISysSqlHelper CreateSqlHelper(string connectionName)
        {
            return _helpers.GetOrAdd(connectionName, name => new SysSqlHelper(ConfigurationManager.ConnectionStrings[name].ConnectionString));
        }

        public int Execute(string sql, object param = null)
        {
            return Run(conn => conn.Execute(sql, param, _tran.Value));
        }

        public List<T> Query<T>(string sql, object param = null)
        {
            return Run(conn => conn.Query<T>(sql, param, _tran.Value).ToList());
        }

        public void UseTran(Action action)
        {
            // Already inside a transaction: run the action inline so that only the outermost
            // UseTran commits.
            if (_tran.Value != null)
            {
                action();
                return;
            }
            using (var conn = new MySqlConnection(_connectionString))
            {
                conn.Open();
                using (var tran = conn.BeginTransaction())
                {
                    _tran.Value = tran;
                    try
                    {
                        action();
                        tran.Commit();
                    }
                    finally
                    {
                        // The slot is cleared in finally. If the action throws, Commit is skipped
                        // and disposing the uncommitted transaction rolls it back.
                        _tran.Value = null;
                    }
                }
            }
        }

        private TResult Run<TResult>(Func<IDbConnection, TResult> func)
        {
            if (_tran.Value != null)
            {
                return func(_tran.Value.Connection);
            }
            // Without a transaction, each call gets a fresh connection that is disposed right
            // after. Dapper opens the closed connection for the call.
            using (var conn = new MySqlConnection(_connectionString))
            {
                return func(conn);
            }
        }
    }
}
