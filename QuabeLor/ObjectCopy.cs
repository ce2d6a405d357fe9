using System;
using System.Collections.Generic;
using System.Linq;
using QuabeLor.Data;
using QuabeLor.Sige3.Business;

namespace QuabeLor
{
    /// <summary>Copies the values of the properties two objects share by name.</summary>
    public static class ObjectCopy
    {
        /// <summary>Copies source's readable properties onto target's writable ones of the same name, except those named in skip.</summary>
        public static void CopyProperties(object source, object target, ICollection<string> skip = null)
        {
            foreach (var s in source.GetType().GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
            {
                if (skip != null && skip.Contains(s.Name)) continue;
                var t = target.GetType().GetProperty(s.Name);
                if (t == null || !t.CanWrite || t.GetSetMethod() == null) continue;
                var value = s.GetValue(source);
                var type = Nullable.GetUnderlyingType(t.PropertyType) ?? t.PropertyType;
                if (value == null) { if (!t.PropertyType.IsValueType || type != t.PropertyType) t.SetValue(target, null); continue; }
                if (t.PropertyType.IsAssignableFrom(value.GetType())) t.SetValue(target, value);
                else if (type.IsEnum && value is IConvertible) t.SetValue(target, Enum.ToObject(type, value));
                else if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type)) t.SetValue(target, Convert.ChangeType(value, type));
            }
        }

        /// <summary>
        /// Saves source's values on target: the entity given (keeping its ID), or a new entity of the
        /// type a WS class wraps when target is null. Other targets are only copied onto.
        /// </summary>
        public static Result<long> CopyObject<T>(T source, object target)
        {
            if (source == null) return Result<long>.Error("Objecto nulo");
            if (target == null)
            {
                var wrapped = typeof(T);
                while (wrapped != null && !(wrapped.IsGenericType && wrapped.GetGenericTypeDefinition().Name == "EntityWrapper`1")) wrapped = wrapped.BaseType;
                if (wrapped == null) return Result<long>.Error("Objecto nulo");
                target = Activator.CreateInstance(wrapped.GetGenericArguments()[0], Sige3AppBase.Database);
            }
            var entity = target as DBEntityBase;
            CopyProperties(source, target, entity == null ? null : new[] { "ID" });
            if (entity == null) return Result<long>.NewOk(0);
            if (!entity.UpdateOrInsert()) return Result<long>.Error(entity.ErrorMsg());
            return Result<long>.NewOk(entity.ID);
        }

        /// <summary>Copies source's values onto target, except the columns named (target first, as its callers write).</summary>
        public static Result<long> CopyObject<T>(T target, object source, List<string> colunas)
        {
            if (target == null || source == null) return Result<long>.Error("Objecto nulo");
            CopyProperties(source, target, colunas);
            return Result<long>.NewOk(target is IDBEntityBase e ? e.ID : 0);
        }

        /// <summary>
        /// Saves a WS object onto the entity that has its external id: the one found by getByExternalID,
        /// or a new one when there is none.
        /// </summary>
        public static Result<long> Copy<T>(T source, Func<string, object> getByExternalID)
        {
            if (source == null) return Result<long>.Error("Objecto nulo");
            var externalID = (string)typeof(T).GetProperty("ExternalID").GetValue(source);
            var entity = getByExternalID(externalID) ?? Activator.CreateInstance(getByExternalID.Method.ReturnType, Sige3AppBase.Database);
            return CopyObject(source, entity);
        }
    }
}
