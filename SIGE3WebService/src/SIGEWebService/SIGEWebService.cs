/*
 * Provides the base wrapper that exposes a business entity through a serializable class, a
 * reflection-based converter for lists of entities, and a helper that keeps dates inside a fixed
 * range.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace SIGEWebService
{
    public class EntityWrapper<T> : WSBase
    {
        public EntityWrapper()
        {
            TypeName = this.GetType().Name;
        }

        public EntityWrapper(T entity):this()
        {
            _Entity = entity;
        }

        private T _Entity;

        internal virtual T Entity
        {
            get { return _Entity; }
            set { _Entity = value; }
        }


        public static implicit operator EntityWrapper<T>(T item)
        {
            return new EntityWrapper<T>(item);
        }

        /// <summary>
        /// Builds each J through its constructor taking a T when J has one, so subclass logic such
        /// as building child lists runs; otherwise it falls back to the parameterless constructor.
        /// Entity is then set in both cases.
        /// </summary>
        public static List<J> Convert<J>(List<T> itemList) where J : EntityWrapper<T>, new()
        {
            return itemList.ConvertAll<J>(delegate(T item)
            {
                J result = (J)(typeof(J).GetConstructor(new[] { typeof(T) })?.Invoke(new object[] { item }) ?? new J());
                result.Entity = item;
                return result;
            });
        }

        public static DataSet ToDataSet<J>(List<J> values)
        {
            return ReflexionCache.Instance.GetDataSet<J>(values);
        }

        internal string TypeName="";

    }

    public static class Utils
    {
        private static DateTime initDateTime = new DateTime(1800, 1, 1);
        private static DateTime endDateTime = new DateTime(9999,1,1);

        /// <summary>
        /// Replaces any date earlier than initDateTime or later than endDateTime with the current
        /// time, so DateTime.MinValue comes back as now while dates in range pass through
        /// unchanged.
        /// </summary>
        public static DateTime GetValid(DateTime dt)
        {
            if (dt < initDateTime || dt > endDateTime) return DateTime.Now;
            return dt;
        }
    }

    public abstract class WSBase
    {
    }
}
