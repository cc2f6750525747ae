/*
 * Keeps spare instances of a class in a last-in, first-out stack for reuse.
 */
using System.Collections.Generic;
using System.Collections;

public class ObjectPooling<T> where T : class, new()
{
    public ObjectPooling()
    {
        m_objectStack = new Stack<T>();
    }
    public ObjectPooling(int initialBufferSize)
    {
        m_objectStack = new Stack<T>(initialBufferSize);
    }

    /// <summary>
    /// Returns the most recently stored object, or null when the stack is empty. It never creates
    /// an object, so callers must construct a T themselves.
    /// </summary>
    public T New()
    {
        T newGo = null;
        if (m_objectStack.Count > 0)
        {
            newGo = (T)m_objectStack.Pop();
        }
        return newGo;
    }

    public void Store(T obj)
    {
        m_objectStack.Push(obj);
    }
    public int Count
    {
        get { return m_objectStack.Count; }
    }

    public void RemovePool()
    {
        m_objectStack.Clear();
    }

    /// <summary>
    /// Returns true when the stack holds at least one object and false when it is empty.
    /// </summary>
    public bool IsStackPoolNull()
    {
        if (m_objectStack.Count > 0)
            return true;
        else
            return false;
    }

    private Stack<T> m_objectStack;
}
