// Stand-in for UnityScript's runtime Array class (UnityScript.Lang.Array).
using System.Collections.Generic;

namespace UnityScript.Lang
{
    public class Array
    {
        readonly List<object> m_items = new List<object>();

        public int length
        {
            get { return m_items.Count; }
        }

        /// <summary>
        /// Read-only here; UnityScript's Array also lets an element be set.
        /// </summary>
        public object this[int index]
        {
            get { return m_items[index]; }
        }

        public void Push(object item)
        {
            m_items.Add(item);
        }

        public void RemoveAt(int index)
        {
            m_items.RemoveAt(index);
        }
    }
}
