/*
 * Keeps only the most recent items up to a fixed count and drops the oldest whenever a new item
 * pushes the count over the limit.
 */
using System.Collections.Generic;
using System.Linq;

namespace EasyStorage.Common.Infrastructure.LimitedQueue
{
    public class LimitedQueue<T>
    {
        private readonly Queue<T> _queue;
        private readonly int _maxSize;

        public LimitedQueue(int maxSize)
        {
            _maxSize = maxSize;
            _queue = new Queue<T>(maxSize);
        }

        public void Enqueue(T item)
        {
            _queue.Enqueue(item);

            // With maxSize 3 and items 1,2,3 queued, enqueuing 4 leaves 2,3,4. A maxSize of 0
            // keeps nothing, and a negative maxSize already fails in the Queue constructor.
            while (_queue.Count > _maxSize)
            {
                _queue.Dequeue();
            }
        }

        public List<T> ToList()
        {
            return _queue.ToList();
        }
    }
}
