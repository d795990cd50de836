using System;
using System.Collections.Generic;

/// <summary>A class wrapper for our generic stack</summary>
public class GenericStackManager<T>
{
    /// <summary>An inner class that holds both the value and the index
    /// We need this so we know how to remove this value from the stack</summary>
    public class DataHolder
    {
        public ulong index;
        public T value;

        public DataHolder(ulong index, T value)
        {
            this.index = index;
            this.value = value;
        }
    }

    /// <summary>The indexer - this help us to remove values from the stack</summary>
    public ulong indexer = 0;
    /// <summary>get the stack</summary>
    protected List<DataHolder> items;

    /// <summary>Constructor - initilize the stack. If you know the default value it might be good to call
    /// PushItem(defaultValue) after the constuctior.
    /// </summary>
    public GenericStackManager()
    {
        items = new List<DataHolder>();
    }

    /// <summary>
    /// Starts the stack with defaultValue already pushed, so it holds index 1.
    /// </summary>
    public GenericStackManager(T defaultValue) : this()
    {
        this.PushItem(defaultValue);
    }

    /// <summary>Add an item to the stack - this will be it's priority</summary>
    /// <param name="value">the stack item value (this can be an objec or a delegate method)</param>
    public virtual ulong PushItem(T value)
    {
        // Incremented before use, so the first pushed item gets index 1 and an index is never
        // reused after removal.
        indexer++;
        items.Add(new DataHolder(indexer, value));
        // Keep this handle; RemoveItem needs it, because list positions shift as items are removed
        // or sorted.
        return indexer;
    }

    /// <summary>Remove an item from the stack</summary>
    /// <param name="index">Index.</param>
    public virtual void RemoveItem(ulong index)
    {
        int id = 0;
        // Removes the entry by its handle, so any entry can be dropped, not just the top; an
        // unknown or already removed index does nothing.
        id = items.FindIndex(w => w.index == index);
        if (id >= 0)
        {
            items.RemoveAt(id);
        }
    }

    #region Properties
    /// <summary>
    /// Fail-safe method false is to return if we ever return true
    /// </summary>
    public bool isEmpty
    {
        get
        {
            return ((items == null) || (items.Count == 0));
        }
    }

    /// <summary>Get the number of stack items</summary>
    public int count
    {
        get
        {
            return (this.isEmpty) ? 0 : items.Count;
        }
    }

    /// <summary>Get the current stacks own value</summary>
    public T currentValue
    {
        get
        {
            // The top is always the last list entry; an empty stack returns default(T) rather than
            // throwing.
            return (this.isEmpty) ? default(T) : items[items.Count - 1].value;
        }
    }
    #endregion //Properties
}


/// <summary>A sorted stenric stack used for polymophic queuie direction tarsition</summary>
public class SortedGenericStackManager<T> : GenericStackManager<T>
{
    /// <summary>Sort method should be an lambda you send that will define your own sort implementation</summary>
    public Func<DataHolder, DataHolder, int> sortMethod;

    /// <summary>Add an item to the stack - this will be it's priority
    /// This implementation includes a Sort method that needs to be implemented for each mehnod</summary>
    public override ulong PushItem(T value)
    {
        // Sorting happens after the base push, so the returned handle still identifies the new
        // item whatever position it ends in.
        var indexer = base.PushItem(value);
        // sortMethod must be assigned before the first push or this throws; List.Sort is not
        // stable, so equal items may swap order.
        items.Sort((a, b) => { return sortMethod(a, b); });
        return indexer;
    }
}
