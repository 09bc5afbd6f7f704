/*
 * Entry<T> is a base for list items that each receive one data item. EntrySpawner<T> spawns one
 * pooled prefab per item, passes it the data through Init, then lays out the grid once.
 */
using Subscription;
using UnityEngine;

namespace Subscription.Tools
{
    public class Entry<T> : MonoBehaviour
    {
        public virtual void Init(T data)
        {

        }

        public virtual void Change(T data)
        {

        }
    }

    public class EntrySpawner<T> : MonoBehaviour
    {
        [SerializeField]
        private Transform prefab;
        [SerializeField]
        private PathologicalGames.SpawnPool pool;
        [SerializeField]
        private UIGrid grid;

        public virtual void Populate(System.Collections.Generic.List<T> dataList)
        {
            for (int i = 0; i < dataList.Count; i++)
            {
                Transform t = pool.Spawn(prefab);
                // The prefab needs an Entry<T> component or one derived from it.
                t.GetComponent<Entry<T>>().Init(dataList[i]);
            }
            grid.Reposition();
        }
    }
}
