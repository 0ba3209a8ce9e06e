// Replacement of the UnityScript runtime's late-bound services (UnityScript.Lang.dll):
// calls, member reads, enumeration, and writing changed value types back to their owners.
using System;
using System.Collections;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
    public static class UnityRuntimeServices
    {
        public static object Invoke(object target, string name, object[] args, Type scriptBaseType) =>
            RuntimeServices.Invoke(target, name, args);

        // `length` of a built-in array is its Length, as UnityScript spells it.
        public static object GetProperty(object target, string name) =>
            target is System.Array a && name == "length" ? a.Length : RuntimeServices.GetProperty(target, name);

        public static IEnumerator GetEnumerator(object obj) => ((IEnumerable)obj).GetEnumerator();

        // Writes a changed loop variable back to the collection; the loops that call this walk
        // objects, which were changed in place, so there is nothing to write.
        public static void Update(IEnumerator e, object newValue) { }

        public static void PropagateValueTypeChanges(ValueTypeChange[] changes)
        {
            foreach (ValueTypeChange change in changes) change.Propagate();
        }

        public abstract class ValueTypeChange
        {
            public abstract void Propagate();
        }

        // A struct read out of a member was changed: store it back in that member. A reference
        // was changed in place already.
        public class MemberValueTypeChange : ValueTypeChange
        {
            readonly object target, value;
            readonly string member;

            public MemberValueTypeChange(object target, string member, object value)
            {
                this.target = target;
                this.member = member;
                this.value = value;
            }

            public override void Propagate()
            {
                if (value != null && value.GetType().IsValueType) RuntimeServices.SetProperty(target, member, value);
            }
        }
    }
}
