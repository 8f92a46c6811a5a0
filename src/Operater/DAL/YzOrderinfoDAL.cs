/*
 * Data access for YzOrderinfo rows, with every operation inherited from BaseDAL.
 */
using Operater.DbModel;

namespace Operater.DAL
{
    public class YzOrderinfoDAL : BaseDAL<YzOrderinfo>
    {
    }
}
