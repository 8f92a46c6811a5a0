using System;
using System.Configuration;
using System.IO;
using CommonUtil;
using DbAccess;
using Operater.DAL;
using Operater.DbModel;
using Operater.DTO.TopMessage;
using TradeInterflow.Handle;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TradeInterflow.Tests
{
    /// <summary>
    /// Empty tables and stand-in folders, an Appset row with tokens, and no cached token before each test.
    /// </summary>
    public abstract class TestBase
    {
        protected static readonly string StubPath = ConfigurationManager.AppSettings["OpenApiStubPath"];

        protected TestBase()
        {
            ISysSqlHelper db = SysSqlHelper.CreateSqlHelper("db_main");
            foreach (string table in new[] { "MessageNotify", "Appset", "AliTradeinfo", "AliOrderinfo", "TradeRelation", "OrderRelation", "YzTradeinfo", "YzOrderinfo" })
            {
                db.Execute("DELETE FROM `" + table + "`");
            }
            new AppsetDAL().Insert(new Appset { Id = 1, AlibabaToken = "ali-token", YzToken = "yz-token" });
            // The field is static, so without this a token cached by an earlier test would carry
            // over.
            CommonHandle._topToken = new CommonHandle.TopTokenInfo();
            foreach (string platform in new[] { "1688", "youzan" })
            {
                string dir = Path.Combine(StubPath, platform);
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
                Directory.CreateDirectory(dir);
            }
        }

        protected static void Handle(string msgType, object body)
        {
            // The body is serialized first and then nested as a string in MsgBody, the same double
            // encoding the listener test publishes.
            Program.HandleExecute(JSONUtil.ObjectToJson(new TradeMqMessage { MsgType = msgType, MsgBody = JSONUtil.ObjectToJson(body) }));
        }

        protected static string StubFile(string platform, string id)
        {
            return Path.Combine(StubPath, platform, id + ".json");
        }

        /// <summary>A 1688 trade file with one product item of spec "spec-1".</summary>
        protected static void WriteAliTrade(long id, decimal totalAmount = 25.5m, string address = "西湖路1号")
        {
            // The one item costs 12.75 × 2 = 25.5, matching the default totalAmount; its subItemID
            // is id times 10, so 9001 gives 90010.
            var trade = new
            {
                baseInfo = new { id, status = "waitbuyerpay", totalAmount, discount = 95, buyerUserId = 77, createTime = "20261210120000000+0800" },
                nativeLogistics = new { province = "浙江省", city = "杭州市", area = "西湖区", address, mobile = "13800000000" },
                productItems = new[]
                {
                    new { subItemID = id * 10, name = "杯子", price = 12.75m, quantity = 2, specId = "spec-1", status = "waitbuyerpay", productImgUrl = new[] { "http://img/1.jpg" }, skuInfos = new[] { new { name = "颜色", value = "红" } } }
                }
            };
            File.WriteAllText(StubFile("1688", id.ToString()), JSONUtil.ObjectToJson(trade));
        }
    }
}
