using System;
using System.Collections.Generic;
using System.Linq;
using QuabeLor.Data;

namespace QuabeLor
{
    /// <summary>Copies the values of the properties two objects share by name.</summary>
    public static class ObjectCopy
    {
        /// <summary>Copies source's readable properties onto target's writable ones of the same name and type, except the columns given.</summary>
        public static Result<long> CopyObject<T>(T source, object target, List<string> colunas = null)
        {
            if (source == null || target == null) return Result<long>.Error("Objecto nulo");
            foreach (var s in source.GetType().GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
            {
                if (colunas != null && colunas.Contains(s.Name)) continue;
                var t = target.GetType().GetProperty(s.Name);
                if (t == null || !t.CanWrite || t.GetSetMethod() == null) continue;
                var value = s.GetValue(source);
                var type = Nullable.GetUnderlyingType(t.PropertyType) ?? t.PropertyType;
                if (value == null) { if (!t.PropertyType.IsValueType || type != t.PropertyType) t.SetValue(target, null); continue; }
                if (t.PropertyType.IsAssignableFrom(value.GetType())) t.SetValue(target, value);
                else if (type.IsEnum && value is IConvertible) t.SetValue(target, Enum.ToObject(type, value));
                else if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type)) t.SetValue(target, Convert.ChangeType(value, type));
            }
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
            var entity = getByExternalID(externalID) as DBEntityBase;
            if (entity == null)
            {
                var type = getByExternalID.Method.ReturnType;
                entity = (DBEntityBase)Activator.CreateInstance(type, QuabeLor.Sige3.Business.Sige3AppBase.Database);
            }
            var id = entity.ID;
            CopyObject(source, entity, new List<string> { "ID" });
            entity.ID = id;
            if (!entity.UpdateOrInsert()) return Result<long>.Error(entity.ErrorMsg());
            return Result<long>.NewOk(entity.ID);
        }
    }
}
