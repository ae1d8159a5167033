/*
 * An item that lives in a pool: the pool tells it which pool it belongs to (so the item can put
 * itself back) and calls Init once when it creates the item.
 */
namespace Common.Pool
{
    public interface IItemPool<T>
    {
        IPool<T> ExpandablePool { get; set; }

        void Init();
    }
}
