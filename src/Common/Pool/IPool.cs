/*
 * A pool of reusable items: GetItem hands out an item placed at a position and rotation, PutBack
 * takes it back for later use.
 */
using UnityEngine;

namespace Common.Pool
{
    public interface IPool<T>
    {
        T GetItem(Vector3 position, Quaternion rotation);

        void PutBack(T item);
    }
}
