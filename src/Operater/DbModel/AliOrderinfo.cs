/*
 * A 1688 row keyed by Oid. It carries Tid, the key of AliTradeinfo, along with product, price,
 * status and refund fields. BaseDAL uses each property name as a column name, so renaming one
 * changes the SQL.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Operater.DbModel
{
    public class AliOrderinfo
    {
        [Key]
        public string Oid { get; set; }
        public string Tid { get; set; }
        /// <summary>
        /// Nullable amounts insert as NULL when unset rather than 0.
        /// </summary>
        public decimal? ItemAmount { get; set; }
        public string Name { get; set; }
        public decimal? Price { get; set; }
        public string ProductId { get; set; }
        /// <summary>
        /// This is a single string, while the stub trade detail gives productImgUrl as a list of
        /// strings.
        /// </summary>
        public string ProductImgUrl { get; set; }
        public string ProductSnapshotUrl { get; set; }
        public decimal? Quantity { get; set; }
        public decimal? Refund { get; set; }
        public string SkuId { get; set; }
        public string OrderStatus { get; set; }
        public string Unit { get; set; }
        public decimal? Weight { get; set; }
        public string WeightUnit { get; set; }
        public decimal? EntryDiscount { get; set; }
        public string SpecId { get; set; }
        public string StatusStr { get; set; }
        public string RefundStatus { get; set; }
        public string CloseReason { get; set; }
        public int? LogisticsStatus { get; set; }
        /// <summary>
        /// These are DateTime?, while the stub gives gmtCreate and the related fields as
        /// yyyyMMddHHmmssfffzzz strings, so values must be parsed before they are stored here.
        /// </summary>
        public DateTime? GmtCreate { get; set; }
        public DateTime? GmtModified { get; set; }
        public DateTime? GmtCompleted { get; set; }
        public string RefundId { get; set; }
        public string RefundIdForas { get; set; }
        public string Skuinfos { get; set; }
    }
}
