using SIGEToPrimavera;

namespace SIGE3WebService
{
    /// <summary>
    /// Entity persisted by ID; each operation returns its outcome wrapped in a Result.
    /// </summary>
    public interface IUpdatableEntity
    {
        long ID { get; }
        Result<long> Insert();
        Result<long> InsertOrUpdate(bool novo);
        Result<long> Select(long ID);
        Result<bool> Update();
    }
}
