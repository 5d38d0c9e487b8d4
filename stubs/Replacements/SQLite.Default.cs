// Replacement for SQLite.Net-PCL's [Default] column attribute, which sqlite-net-pcl lacks.
// sqlite-net writes every column on insert, so the value given here is only a record of the
// column's default; nothing reads it.
using System;

namespace SQLite
{
    [AttributeUsage(AttributeTargets.Property)]
    public class DefaultAttribute : Attribute
    {
        public bool UsePropertyValue { get; }
        public object Value { get; }

        public DefaultAttribute(bool usePropertyValue = false, object value = null)
        {
            UsePropertyValue = usePropertyValue;
            Value = value;
        }
    }
}
