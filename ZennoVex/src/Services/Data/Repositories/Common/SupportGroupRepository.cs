/*
 * Repository for support group records that uses only the inherited generic behavior.
 */
using ZennoVex.Services.Data.Models.Common;

namespace ZennoVex.Services.Data.Repositories.Common
{
    class SupportGroupRepository : Repository<SupportGroupData>, ISupportGroupRepository
    {
    }
}
