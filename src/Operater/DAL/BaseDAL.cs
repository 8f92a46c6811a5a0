/*
 * Generic single-table data access built on ISysSqlHelper. The SQL is derived from T's shape once
 * per closed generic type and kept in static fields. Insert lists every public property. Update,
 * Delete and ListGet take lambdas that WhereSql turns into parameterised WHERE clauses. UseTran
 * forwards to the shared helper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Dapper;
using DbAccess;

namespace Operater.DAL
{
    /// <summary>
    /// 单表操作：表名为类名，列名为属性名，主键标 [Key]
    /// </summary>
    public class BaseDAL<T>
    {
        /// <summary>
        /// Every DAL gets the same db_main helper instance, so a transaction opened through one DAL
        /// also covers statements made through another.
        /// </summary>
        protected ISysSqlHelper db = SysSqlHelper.CreateSqlHelper("db_main");
        private static readonly string _table = "`" + typeof(T).Name + "`";
        private static readonly PropertyInfo[] _props = typeof(T).GetProperties();
        /// <summary>
        /// The first property marked [Key] supplies the column used by Delete(id) and GetById.
        /// </summary>
        private static readonly string _key = "`" + _props.FirstOrDefault(p => p.IsDefined(typeof(KeyAttribute)))?.Name + "`";
        private static readonly string _insertSql = "INSERT INTO " + _table + " (" + string.Join(", ", _props.Select(p => "`" + p.Name + "`")) + ") VALUES (" + string.Join(", ", _props.Select(p => "@" + p.Name)) + ")";

        public int Insert(T entity)
        {
            return db.Execute(_insertSql, entity);
        }

        public int InsertRange(List<T> entities)
        {
            // Given a list, Dapper runs the statement once per element and returns the summed row
            // count. An empty list runs nothing and returns 0.
            return db.Execute(_insertSql, entities);
        }

        /// <summary>
        /// 只更新 columns 列出的列，如 i => new { i.A, i.B }
        /// </summary>
        public int Update(T entity, Expression<Func<T, object>> columns, Expression<Func<T, bool>> where)
        {
            var param = new DynamicParameters();
            // The cast requires an anonymous-object lambda. Each of its members adds a parameter,
            // named after the member, holding that property's current value on entity. ToList runs
            // these adds now, before WhereSql numbers its own parameters from the count.
            var sets = ((NewExpression)columns.Body).Members.Select(m =>
            {
                param.Add(m.Name, typeof(T).GetProperty(m.Name).GetValue(entity));
                return "`" + m.Name + "` = @" + m.Name;
            }).ToList();
            // Example: Update(e, i => new { i.A, i.B }, i => i.Id == 5) gives UPDATE `T` SET `A` =
            // @A, `B` = @B WHERE `Id` = @w2. The name is @w2 because two parameters already exist.
            return db.Execute("UPDATE " + _table + " SET " + string.Join(", ", sets) + " WHERE " + WhereSql(where.Body, param), param);
        }

        public int Delete(object id)
        {
            return db.Execute("DELETE FROM " + _table + " WHERE " + _key + " = @id", new { id });
        }

        public int Delete(Expression<Func<T, bool>> where)
        {
            var param = new DynamicParameters();
            return db.Execute("DELETE FROM " + _table + " WHERE " + WhereSql(where.Body, param), param);
        }

        public List<T> ListGet(Expression<Func<T, bool>> where)
        {
            var param = new DynamicParameters();
            return db.Query<T>("SELECT * FROM " + _table + " WHERE " + WhereSql(where.Body, param), param);
        }

        public T GetById(object id)
        {
            // When no row matches, FirstOrDefault returns default(T), which is null for these
            // classes.
            return db.Query<T>("SELECT * FROM " + _table + " WHERE " + _key + " = @id", new { id }).FirstOrDefault();
        }

        public bool IsExist(Expression<Func<T, bool>> where)
        {
            // Loads every matching row just to count them.
            return ListGet(where).Count > 0;
        }

        public void UseTran(Action action)
        {
            db.UseTran(action);
        }

        /// <summary>
        /// 条件转SQL：支持 ==、!=、&amp;&amp;，null 转为 IS NULL / IS NOT NULL，值带参数
        /// </summary>
        private static string WhereSql(Expression expression, DynamicParameters param)
        {
            // Each node must be a binary comparison or an &&. Any other shape, such as i =>
            // i.Flag, fails this cast with InvalidCastException.
            var binary = (BinaryExpression)expression;
            if (binary.NodeType == ExpressionType.AndAlso)
            {
                // Parentheses keep nested && groups intact. Only AndAlso recurses, so an || fails
                // at the member cast below.
                return "(" + WhereSql(binary.Left, param) + " AND " + WhereSql(binary.Right, param) + ")";
            }
            // A Convert wrapper on the left is peeled off so the member underneath gives the
            // column name. The member must be on the left: i => 5 == i.Id fails the cast.
            Expression left = binary.Left is UnaryExpression unary ? unary.Operand : binary.Left;
            string column = "`" + ((MemberExpression)left).Member.Name + "`";
            // The right side is compiled and run now, so captured variables and method calls are
            // read at translation time. If it references the lambda's own parameter, compiling
            // fails because that parameter is unbound.
            object value = Expression.Lambda(binary.Right).Compile().DynamicInvoke();
            bool equal = binary.NodeType == ExpressionType.Equal;
            if (!equal && binary.NodeType != ExpressionType.NotEqual)
            {
                throw new NotSupportedException("不支持的条件：" + binary.NodeType);
            }
            // A null value becomes IS NULL or IS NOT NULL because a comparison with = NULL is
            // never true in SQL.
            if (value == null)
            {
                return column + (equal ? " IS NULL" : " IS NOT NULL");
            }
            // Names come from the count so far. In a fresh parameter set, the first value is @w0
            // and the next @w1. SET columns added by Update push the numbering up.
            string name = "w" + param.ParameterNames.Count();
            param.Add(name, value);
            return column + (equal ? " = @" : " <> @") + name;
        }
    }
}
