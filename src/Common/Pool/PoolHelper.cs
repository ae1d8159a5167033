/*
 * Creates pools of prefab copies. The pool is expandable: it instantiates the prefab component
 * (with its GameObject) preCreation times up front, keeps the copies inactive, and creates another
 * copy whenever an item is asked for while none is free. GetItem places and activates an item,
 * PutBack deactivates it and keeps it for the next GetItem.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Common.Pool
{
    public static class PoolHelper
    {
        public static IPool<T> CreatePool<T>(T prefab, int preCreation) where T : Component, IItemPool<T>
        {
            return new ExpandablePool<T>(prefab, preCreation);
        }

        private sealed class ExpandablePool<T> : IPool<T> where T : Component, IItemPool<T>
        {
            private readonly T prefab;
            private readonly Stack<T> freeItems = new Stack<T>();

            public ExpandablePool(T prefab, int preCreation)
            {
                this.prefab = prefab;
                for (int i = 0; i < preCreation; i++)
                {
                    freeItems.Push(CreateItem());
                }
            }

            public T GetItem(Vector3 position, Quaternion rotation)
            {
                T item = freeItems.Count > 0 ? freeItems.Pop() : CreateItem();
                item.transform.position = position;
                item.transform.rotation = rotation;
                item.gameObject.SetActive(true);
                return item;
            }

            public void PutBack(T item)
            {
                item.gameObject.SetActive(false);
                freeItems.Push(item);
            }

            private T CreateItem()
            {
                T item = Object.Instantiate(prefab);
                item.ExpandablePool = this;
                item.Init();
                item.gameObject.SetActive(false);
                return item;
            }
        }
    }
}
