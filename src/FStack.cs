/*
 * A bounded stack of object references, linked from _Base (oldest) to _Top (newest). Push throws
 * ArgumentException once Count reaches the maximum height, Pop throws on an empty stack, and Peek
 * returns null when empty. Enumeration follows child links from the base, so items come out in
 * push order, the reverse of pop order.
 */
using System;
using System.Collections;

public class FStack : IEnumerable
{
    #region Privates
    int _Count;
    StackItem _Base;
    StackItem _Top;

    /// <summary>
    /// The only constructor overwrites this default of 32.
    /// </summary>
    int _MaxHeight = 32;
    #endregion

    public FStack(int maxHeight)
    {
        _MaxHeight = maxHeight;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public int Count
    {
        get { return _Count; }
    }

    public void Push(object item)
    {
        if (_Count >= _MaxHeight)
        {
            throw new ArgumentException("The GSM Stack is full!"); 
        }
        if (_Base == null)
        {
            _Base = _Top = new StackItem(item, null); 
        }
        else
        {
            // The new top points back to the old top as its parent, and the old top points forward
            // to it as its child. Popping uses the parent links; enumeration uses the child links.
            StackItem parent = _Top;
            _Top = new StackItem(item, parent);
            parent._Child = _Top;
        }
        _Count++; 
    }

    public object Peek()
    {
        if (_Top == null)
        {
            return null;
        }
        return _Top._Item;
    }

    public object Pop()
    {
        if (_Count <= 0)
        {
            throw new ArgumentException("Tried to pop an empty GSM stack!"); 
        }

        StackItem item = _Top;
        _Top = item._Parent;

        // When the base itself was popped, both ends are cleared, so the stack reads as empty.
        if (_Top != null)
        {
            _Top._Child = null;
        }
        else
        {
            _Base = null;
            _Top = null;
        }

        _Count--;
        item._Child = null;
        item._Parent = null;
        return item._Item;
    }

    public bool Contains(object item)
    {
        StackItem tempItem = _Top;

        while (tempItem != null)
        {
            // Reference comparison. A pushed null is found when null is passed in.
            if(tempItem._Item == item)
            {
                return true;
            }
            tempItem = tempItem._Parent;
        }
        return false;
    }

    public void Clear()
    {
        StackItem temp = _Top;

        // Walks down from the top, dropping items and parent links.
        while (temp != null)
        {
            StackItem tempItem = temp;
            tempItem._Item = null;
            temp = tempItem._Parent;
            tempItem._Parent = null;
        }
        _Top = null;
        _Base = null;
        _Count = 0;
    }

    public FStackEnumerator GetEnumerator()
    {
        return new FStackEnumerator(this);
    }

    #region Subclasses
    public class FStackEnumerator : IEnumerator
    {
        FStack _Stack;
        StackItem _Current;
        bool _First = true;

        public FStackEnumerator(FStack stack)
        {
            _Stack = stack;
            Reset();
        }

        /// <summary>
        /// The first call stays on the base, so Current is the first item pushed. Later calls step
        /// to the child. On an empty stack the base is null and this returns false at once.
        /// </summary>
        public bool MoveNext()
        {
            if (_First)
            { _First = false; }
            else
            { _Current = _Current._Child; }
            if (_Current == null)
            {
                return false;
            }
            return true;
        }

        public void Reset()
        {
            // Reset reads the base at call time.
            _Current = _Stack._Base;
            _First = true;
        }

        public object Current
        {
            get { return _Current._Item; }
        }
    }

    public class StackItem
    {
        public object _Item;
        public StackItem _Child;
        public StackItem _Parent;

        public StackItem(object item, StackItem parent)
        {
            _Item = item;
            _Parent = parent;
        }
    }
    #endregion
}
