/*
 * Builds a one-table DataSet from a list. The columns are the readable, non-indexed public
 * instance properties of the element type. Each type's property list is found by reflection once
 * and then kept in a shared, thread-safe cache.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace SIGEWebService
{
    /// <summary>Turns lists of objects into DataSets, one column per public property (kept per type).</summary>
    public class ReflexionCache
    {
        public static readonly ReflexionCache Instance = new ReflexionCache();

        private readonly ConcurrentDictionary<Type, PropertyInfo[]> _properties = new ConcurrentDictionary<Type, PropertyInfo[]>();

        public DataSet GetDataSet<J>(List<J> values)
        {
            var props = _properties.GetOrAdd(typeof(J), t => t.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.GetIndexParameters().Length == 0).ToArray());
            var table = new DataTable(typeof(J).Name);
            // A Nullable<T> property gets a column of T, because DataTable columns cannot be
            // Nullable. Reference types other than string become object columns.
            foreach (var p in props)
                table.Columns.Add(p.Name, Nullable.GetUnderlyingType(p.PropertyType) ?? (p.PropertyType.IsValueType || p.PropertyType == typeof(string) ? p.PropertyType : typeof(object)));
            foreach (var v in values)
                table.Rows.Add(props.Select(p => p.GetValue(v) ?? DBNull.Value).ToArray());
            var ds = new DataSet();
            ds.Tables.Add(table);
            return ds;
        }
    }
}
