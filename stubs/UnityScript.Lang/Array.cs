// Replacement of UnityScript's dynamic array (UnityScript.Lang.Array): a list of any values.
using System.Collections;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
    public class Array : CollectionBase
    {
        public Array() { }

        // As in JavaScript, a number alone gives that many empty slots.
        public Array(int length)
        {
            for (int i = 0; i < length; i++) InnerList.Add(null);
        }

        public Array(params object[] items) => InnerList.AddRange(items);

        public object this[int index]
        {
            get => InnerList[index];
            set => InnerList[index] = value;
        }

        public int length => Count;

        public void Add(object value) => InnerList.Add(value);

        public int push(object value)
        {
            InnerList.Add(value);
            return Count;
        }

        public System.Array ToBuiltin(System.Type type)
        {
            System.Array result = System.Array.CreateInstance(type, Count);
            for (int i = 0; i < Count; i++) result.SetValue(RuntimeServices.Coerce(InnerList[i], type), i);
            return result;
        }
    }
}
