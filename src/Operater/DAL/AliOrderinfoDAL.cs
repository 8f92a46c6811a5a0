/*
 * Data access for AliOrderinfo rows, with every operation inherited from BaseDAL.
 */
using Operater.DbModel;

namespace Operater.DAL
{
    public class AliOrderinfoDAL : BaseDAL<AliOrderinfo>
    {
    }
}
