/*
 * Check the DAL behaviour the handlers rely on: lambda filters turned into row selection, partial
 * updates, transactions that span DAL instances, and the note recorder.
 */
using System;
using System.Linq;
using Operater.DAL;
using Operater.DbModel;
using TradeInterflow.Handle;
using Xunit;

namespace TradeInterflow.Tests
{
    public class DalTests : TestBase
    {
        [Fact]
        public void WherePicksRowsByEqualNotEqualNullAndAnd()
        {
            var relations = new TradeRelationDAL();
            relations.InsertRange(new[]
            {
                new TradeRelation { AliTid = "A1", YzTid = "Y1", CreateStatus = 1 },
                new TradeRelation { AliTid = "A2", YzTid = "Y1", CreateStatus = 0 },
                new TradeRelation { AliTid = "A3", YzTid = null, CreateStatus = 1 },
            }.ToList());
            // A captured local rather than a literal, so the filter must read the variable's
            // value.
            string yzTid = "Y1";

            // A2 shares Y1 but fails CreateStatus != 0, and A3's null YzTid matches neither Y1 nor
            // != null. Only the two-row check sorts its result.
            Assert.Equal(new[] { "A1" }, relations.ListGet(t => t.YzTid == yzTid && t.CreateStatus != 0).Select(t => t.AliTid));
            Assert.Equal(new[] { "A1", "A2" }, relations.ListGet(t => t.YzTid != null).Select(t => t.AliTid).OrderBy(t => t));
            Assert.Equal(new[] { "A3" }, relations.ListGet(t => t.YzTid == null).Select(t => t.AliTid));
            Assert.True(relations.IsExist(t => t.AliTid == "A2"));
            Assert.False(relations.IsExist(t => t.AliTid == "A2" && t.CreateStatus != 0));
        }

        [Fact]
        public void UpdateSetsOnlyNamedColumnsOfMatchingRows()
        {
            var trades = new YzTradeinfoDAL();
            trades.Insert(new YzTradeinfo { Tid = "T1", Status = "WAIT_BUYER_PAY", BuyerPhone = "138", Payment = 30m });
            trades.Insert(new YzTradeinfo { Tid = "T2", Status = "WAIT_BUYER_PAY" });

            // The second lambda names the columns to write, so only Status is set. The null
            // BuyerPhone and zero Payment of the passed object leave T1's values alone, and the
            // filter keeps T2 out.
            trades.Update(new YzTradeinfo { Status = "TRADE_SUCCESS" }, i => new { i.Status }, t => t.Tid == "T1");

            YzTradeinfo updated = trades.GetById("T1");
            Assert.Equal("TRADE_SUCCESS", updated.Status);
            Assert.Equal("138", updated.BuyerPhone);
            Assert.Equal(30m, updated.Payment);
            Assert.Equal("WAIT_BUYER_PAY", trades.GetById("T2").Status);
        }

        [Fact]
        public void UseTranRollsBackBothInsertsOnThrow()
        {
            // Both inserts go through new DAL objects inside the callback, yet both roll back, so
            // the transaction covers them; the exception still reaches the caller.
            Assert.Throws<InvalidOperationException>(() => new AliTradeinfoDAL().UseTran(() =>
            {
                new AliTradeinfoDAL().Insert(new AliTradeinfo { Tid = "9001" });
                new AliOrderinfoDAL().Insert(new AliOrderinfo { Oid = "90010", Tid = "9001" });
                throw new InvalidOperationException();
            }));

            Assert.Null(new AliTradeinfoDAL().GetById("9001"));
            Assert.Empty(new AliOrderinfoDAL().ListGet(t => t.Tid == "9001"));
        }

        [Fact]
        public void RecorderMessageStoresUnsolvedNoteWithNewId()
        {
            CommonHandle.RecorderMessage(new MessageNotify { Msg = "a", Mark = "M" });
            CommonHandle.RecorderMessage(new MessageNotify { Msg = "b", Mark = "M" });

            var notes = new MessageNotifyDAL().ListGet(t => t.Mark == "M");
            // Two notes with the same Mark get two different Ids, and both are stored as unsolved
            // with the current time.
            Assert.Equal(2, notes.Select(n => n.Id).Distinct().Count());
            Assert.All(notes, n => Assert.Equal(0, n.IsSolve));
            Assert.All(notes, n => Assert.True(Math.Abs((DateTime.Now - n.CreateTime).TotalMinutes) < 1));
        }
    }
}
