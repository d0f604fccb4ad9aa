/*
 * Identifies a system variable by parent object type and name. Equals, GetHashCode and CompareTo
 * all compare the uppercased name, so "id" and "ID" under one parent count as equal, hash alike
 * and sort together. Ordering is by parent type first, then by name.
 */
using System;
using System.Runtime.InteropServices;

namespace CaoProv.PELVITIA.SYNOTO
{
    [ComVisible(false)]
    public class SystemVariableInfo : IComparable<SystemVariableInfo>
    {
        private string _name;
        private ParentObjectType _parentObject;

        public SystemVariableInfo(ParentObjectType parent, string name)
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
            SystemVariableInfo ret = obj as SystemVariableInfo;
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
            // A tab separates parent and name, and the name is uppercased as in Equals, so equal
            // instances always produce equal hashes.
            return string.Format("{0}\t{1}", ParentObject, Name.ToUpper()).GetHashCode();
        }


        public int CompareTo(SystemVariableInfo other)
        {
            // Both other and both names must be non-null, or this throws NullReferenceException.
            var ret = ParentObject.CompareTo((other.ParentObject));
            if (ret == 0)
            {
                ret = Name.ToUpper().CompareTo(other.Name.ToUpper());
            }
            return ret;
        }

    }
}
