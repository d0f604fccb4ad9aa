/*
 * Identifies a user variable by parent object type and name, ignoring the case of the name.
 * Equality, hashing and ordering all use Name.ToUpper(), which keeps the three consistent for
 * dictionaries, sets and sorting. Sorting compares the parent type first and the name only on a
 * tie.
 */
using System;
using System.Runtime.InteropServices;

namespace CaoProv.PELVITIA.SYNOTO
{
    [ComVisible(false)]
    public class UserVariableInfo : IComparable<UserVariableInfo>
    {
        private string _name;
        private ParentObjectType _parentObject;

        public UserVariableInfo(ParentObjectType parent, string name)
        {
            this._parentObject = parent;
            this._name = name;
        }

        public ParentObjectType ParentObject
        {
            get
            {
                return this._parentObject;
            }
        }

        public string Name
        {
            get
            {
                return this._name;
            }
        }

        public override bool Equals(object obj)
        {
            UserVariableInfo ret = obj as UserVariableInfo;
            if (ret == null)
            {
                return false;
            }
            else
            {
                return ParentObject == ret.ParentObject && Name.ToUpper() == ret.Name.ToUpper();
            }
        }

        public override int GetHashCode()
        {
            // The hash is built from the same parent and uppercased name that Equals checks, so
            // keys that differ only in case land in the same bucket.
            return string.Format("{0}\t{1}", ParentObject, Name.ToUpper()).GetHashCode();
        }


        public int CompareTo(UserVariableInfo other)
        {
            // Throws NullReferenceException if other or either name is null. A nonzero parent
            // comparison decides the order without looking at names.
            var ret = ParentObject.CompareTo((other.ParentObject));
            if (ret == 0)
            {
                ret = Name.ToUpper().CompareTo(other.Name.ToUpper());
            }
            return ret;
        }

    }
}
