/*
 * Queues of object references built as doubly linked node lists. FQueue allocates a node on every
 * Enqueue. The nested DynamicPool and FixedPool implement IFQueuePool. FixedPool builds its nodes
 * once and then moves them between a free list and the live queue, so it allocates none
 * afterwards. Contains compares by reference. FQueue's Peek and Dequeue expect a non-empty queue,
 * so callers check Count first.
 */
using System;

// An implementation of a FQueue that doesn't resize, == uses reference equality

public class FQueue
{
    #region Privates
    private IFQueuePool _List;
    private int _Count;
    private Item _Front;
    private Item _Back;
    #endregion

    public int Count
    {
        get { return _Count; }
    }

    public void Enqueue(object item)
    {
        if (item == null)
        {
            throw new ArgumentNullException("Cannot push null value onto FQueue");
        }

        // In an empty queue both ends are null, so the first node becomes both front and back.
        if (_Front == null)
        {
            _Front = _Back = new Item(item); 
        }
        else
        {
            Item temp = _Back;
            _Back = new Item(item);
            _Back._Prev = temp;
            temp._Next = _Back;
        }
        _Count++; 
    }

    public object Peek()
    {
        return _Front._Item;
    }

    public object Dequeue()
    {
        object ret;

        // A single remaining node clears both ends together, so the queue reads as empty again.
        if (_Front == _Back)
        {
            ret = _Front._Item;
            _Front = null;
            _Back = null;
        }
        else
        {
            Item temp = _Front;
            _Front = _Front._Next;
            _Front._Prev = null;
            ret = temp._Item;
            // Clean drops the removed node's item and links, so it references nothing in the
            // queue.
            temp.Clean();
            temp = null;
        }
        _Count--;
        return ret;
    }

    public bool Contains(object item)
    {
        if (item == null)
        {
            return false;
        }
        Item tempItem = _Front;

        while (tempItem != null)
        {
            // == on object compares references, so an equal but distinct value is not found.
            if (tempItem._Item == item)
            {
                return true;
            }
            tempItem = tempItem._Next;
        }
        return false;
    }

    public void Clear()
    {
        // Dispose walks forward through _Next by recursion, clearing each item and back link.
        if (_Front != null)
        { _Front.Dispose(); }
        _Back = null;
        _Front = null;
        _Count = 0;
    }

    public object[] ToArray()
    {
        // The array is filled front to back, so index 0 is the next item Dequeue would return.
        object[] ret = new object[_Count];
        Item tempItem = _Front;
        int count = 0;

        while (tempItem != null)
        {
            ret[count] = tempItem._Item;
            tempItem = tempItem._Next;
            count++;
        }
        return ret;
    }

    #region Subclasses
    /// <summary>
    /// Doubly linked node shared by FQueue and both pools.
    /// </summary>
    public class Item
    {
        public object _Item;
        public Item _Prev;
        public Item _Next;

        public Item(object item)
        {
            _Item = item;
        }

        public void Dispose()
        {
            _Item = null;
            _Prev = null;
            if (_Next != null)
            { _Next.Dispose(); }
        }

        public void Clean()
        {
            _Item = null;
            _Next = null;
            _Prev = null;
        }
    }

    /// <summary>
    /// Unlike FQueue, this pool accepts null items, returns null from Peek when empty, and throws
    /// ArgumentException on an empty Dequeue. Enqueue always returns true.
    /// </summary>
    public class DynamicPool : IFQueuePool
    {
        private int _Count;
        private Item _Front;
        private Item _Back;

        public DynamicPool()
        {
        }

        public int Count
        { get { return _Count; } }

        public Item Front
        {
            get { return _Front; }
        }

        public Item Back
        {
            get { return _Back; }
        }

        public object Peek()
        {
            if (_Front == null)
            {
                return null;
            }
            return _Front._Item;
        }

        public bool Enqueue(object item)
        {
            if (_Front == null && _Back == null)
            {
                _Front = _Back = new Item(item);
            }
            else
            {
                Item temp = new Item(item);
                _Back._Next = temp;
                temp._Prev = _Back;
                _Back = temp;
            }
            _Count++;
            return true;
        }

        public object Dequeue()
        {
            if (_Count == 0)
            {
                throw new ArgumentException("Tried to Dequeue from and empty FQueue!");
            }

            object ret = _Front._Item;
            _Front = _Front._Next;
            if (_Front != null)
            { _Front._Prev = null; }
            _Count--;

            // When the last node leaves, _Back still points at it, so both ends are reset.
            if (_Count == 0)
            {
                _Front = null;
                _Back = null;
            }
            return ret;
        }

        public void Clear()
        {
            Item item = _Front;
            while (item != null)
            {
                Item prev = item;
                item._Item = null;
                item = item._Next;
                prev._Next = null;
                prev._Prev = null;
            }
            _Front = null;
            _Back = null;
            _Count = 0;
        }
    }

    /// <summary>
    /// One set of nodes is shared between the free list (_AvailableFront to _AvailableBack) and the
    /// live queue (_Front to _Back). Each node sits in exactly one of them, and Enqueue, Dequeue
    /// and Clear move nodes between the two without allocating.
    /// </summary>
    public class FixedPool : IFQueuePool
    {
        private Item _AvailableFront;
        private Item _AvailableBack;
        private int _FixedLength;

        private Item _Front;
        private Item _Back;

        public int _Count;

        public FixedPool(int length)
        {
            _FixedLength = length;
            _AvailableFront = new Item(null);
            Item temp = _AvailableFront;
            // The first node is made before the loop, so length 3 gives three linked empty nodes,
            // and any length still creates at least one.
            for (int idx = 1; idx < _FixedLength; idx++)
            {
                Item item = new Item(null);
                temp._Next = item;
                item._Prev = temp;
                temp = item;
            }
            _AvailableBack = temp;
        }

        public Item Front
        {
            get { return _Front; }
        }
        public Item Back
        {
            get { return _Back; }
        }
        public int Count
        {
            get { return _Count; }
        }

        public object Peek()
        {
            if (_Front == null)
            {
                return null;
            }
            return _Front._Item;
        }

        public bool Enqueue(object item)
        {
            //if full return false
            if (_Count == _FixedLength)
            { return false; }
            //if no more objects available return false
            if (_AvailableFront == null)
            { return false; }
            //pull an object from the pool
            Item temp = _AvailableFront;
            // Takes the free list's head. If that was the last spare node, _AvailableBack is
            // cleared too.
            temp._Item = item;
            _AvailableFront = _AvailableFront._Next;
            if (_AvailableFront != null)
            { _AvailableFront._Prev = null; }
            else
            { _AvailableBack = null; }
            temp._Next = null;
            //place the item in the queue
            if (_Back == null)
            {
                temp._Prev = null;
                _Front = _Back = temp;
            }
            else
            {
                _Back._Next = temp;
                temp._Prev = _Back;
                _Back = temp;
            }
            //increment count
            _Count++;
            return true;
        }

        public object Dequeue()
        {
            //if empty throw exception
            if (_Count == 0)
            {
                throw new ArgumentException("There are no items to dequeue");
            }
            //release item to pool
            Item temp = _Front;
            object ret = temp._Item;
            _Front = temp._Next;
            if (_Front != null)
            { _Front._Prev = null; }
            temp._Next = null;
            // The released node goes to the back of the free list, so nodes are reused in the
            // order they were freed.
            if (_AvailableBack == null)
            {
                temp._Prev = null;
                _AvailableFront = _AvailableBack = temp;
            }
            else
            {
                _AvailableBack._Next = temp;
                temp._Prev = _AvailableBack;
                _AvailableBack = temp;
            }

            _Count--;

            // Only _Back needs resetting here. _Front is already null because the last node had no
            // successor.
            if (_Count == 0)
            { _Back = null; }

            return ret;
        }

        public void Clear()
        {
            Item tempItem = _Front;
            while (tempItem != null)
            {
                // The next node is saved first, because this node's links are rewritten as it
                // joins the free list.
                Item nextItem = tempItem._Next;
                tempItem._Item = null;
                tempItem._Next = null;
                if (_AvailableFront == null)
                {
                    tempItem._Prev = null;
                    _AvailableBack = _AvailableFront = tempItem;
                }
                else
                {
                    tempItem._Prev = _AvailableBack;
                    _AvailableBack._Next = tempItem;
                    _AvailableBack = tempItem;
                }
                tempItem = nextItem;
            }

            _Front = null;
            _Back = null;
            _Count = 0;
        }
    }

    /// <summary>
    /// Common contract for the pooled queues. Enqueue returns false when the item could not be
    /// stored, as when FixedPool has no free node.
    /// </summary>
    public interface IFQueuePool
    {
        int Count { get; }
        Item Front { get; }
        Item Back { get; }

        object Peek();
        bool Enqueue(object item);
        object Dequeue();
        void Clear();
    }
    #endregion
}
