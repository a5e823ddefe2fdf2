using Priority_Queue;

namespace Priority_Queue
{
    /// <summary>
    /// The object stored in priority queues
    /// </summary>
    public class StablePriorityQueueNode : FastPriorityQueueNode
    {
        public StablePriorityQueueNode() { }

        /// <summary>
        /// Gets the insertion order.
        /// Users cannot change the insertion order, this is only used internally to get stable queue behavior.
        /// This property is only valid while the node is enqueued, and cannot be used after it is dequeued.
        /// </summary>
        /// <value>The order in which it was inserted in the queue (0 means nobody was before it).</value>
        public long InsertionIndex
        {
            get;
            // Only code in this assembly can set it, so callers may read the insertion order but
            // only the queue assigns it.
            internal set;
        }
    }
}
