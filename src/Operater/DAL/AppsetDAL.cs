/*
 * Data access for Appset rows, with every operation inherited from BaseDAL.
 */
using Operater.DbModel;

namespace Operater.DAL
{
    public class AppsetDAL : BaseDAL<Appset>
    {
    }
}
