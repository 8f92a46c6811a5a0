/*
 * A Youzan order row keyed by Oid. Tid ties it to its trade and AliOid to a 1688 order row.
 */
using System.ComponentModel.DataAnnotations;

namespace Operater.DbModel
{
    public class YzOrderinfo
    {
        [Key]
        public string Oid { get; set; }
        public string Tid { get; set; }
        public string AliOid { get; set; }
        public string ItemId { get; set; }
        public string IsPreSale { get; set; }
        /// <summary>
        /// The stub gives price and the other money fields as strings, so they need parsing into
        /// these decimals. Non-nullable numbers insert as 0 when unset, never NULL.
        /// </summary>
        public decimal Price { get; set; }
        public string Title { get; set; }
        public string SkuNo { get; set; }
        public string ItemNo { get; set; }
        public string TariffRule { get; set; }
        public decimal Payment { get; set; }
        public decimal FenxiaoDiscountPrice { get; set; }
        public string ItemProps { get; set; }
        /// <summary>
        /// This is an int, while the stub's is_present is a bool.
        /// </summary>
        public int IsPresent { get; set; }
        public int ItemType { get; set; }
        public string OuterItemId { get; set; }
        public string OuterSkuId { get; set; }
        public decimal TotalFee { get; set; }
        /// <summary>
        /// This is a string, while the stub's sku_id and item_id are longs.
        /// </summary>
        public string SkuId { get; set; }
        public int Num { get; set; }
        public string PicPath { get; set; }
        public string GoodsUrl { get; set; }
        public decimal DiscountPrice { get; set; }
        /// <summary>
        /// This is an int, while the stub's points_price is a string.
        /// </summary>
        public int PointsPrice { get; set; }
        public string SkuPropertiesName { get; set; }
        public string Alias { get; set; }
    }
}
