/*
 * Database table that holds AnimatedEnvObjectRecord entries and adds nothing to BaseTable.
 */
using ValviLix.UnityDatabase.Tables;

namespace GnomesGarden.Data
{
    public sealed class AnimatedEnvObjectsTable : BaseTable<AnimatedEnvObjectRecord>
    {
    }
}
