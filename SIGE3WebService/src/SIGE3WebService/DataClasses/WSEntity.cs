using System.Collections.Generic;
using QuabeLor;
using QuabeLor.Data;
using QuabeLor.Sige3.Business;

namespace SIGEWebService
{
    /// <summary>
    /// Base of the WS classes that mirror one entity: they hold their own values and copy them from
    /// and to the entity by property name.
    /// </summary>
    public abstract class WSEntity<TWS, TEntity> : EntityWrapper<TEntity>
        where TWS : WSEntity<TWS, TEntity>, new()
        where TEntity : DBEntity<TEntity>
    {
        public long ID { get; set; }

        /// <summary>The WS copy of an entity, null for none.</summary>
        public static TWS From(TEntity entity)
        {
            if (entity == null) return null;
            var ws = new TWS();
            ObjectCopy.CopyProperties(entity, ws);
            return ws;
        }

        public static List<TWS> FromList(List<TEntity> list)
        {
            return list.ConvertAll(From);
        }

        public static List<TWS> GetAll()
        {
            return FromList(DBEntity<TEntity>.SelectList("deleted = 0"));
        }

        public static TWS GetByID(long id)
        {
            return From(DBEntity<TEntity>.GetByID(id));
        }

        /// <summary>A new entity with these values, or the stored one with ID changed to them.</summary>
        public virtual Result<long> InsertOrUpdate(bool novo)
        {
            TEntity entity;
            if (novo)
                entity = (TEntity)System.Activator.CreateInstance(typeof(TEntity), Sige3AppBase.Database);
            else if ((entity = DBEntity<TEntity>.GetByID(ID)) == null)
                return Result<long>.Error("Não existe o registo com o ID: " + ID);
            ObjectCopy.CopyProperties(this, entity, new List<string> { "ID", "deleted" });
            if (!entity.UpdateOrInsert()) return Result<long>.Error(entity.ErrorMsg());
            ID = entity.ID;
            return Result<long>.NewOk(entity.ID);
        }
    }
}

namespace SIGEWebService
{
    /// <summary>Base of the ERP's view of an entity (PrimaveraAluno).</summary>
    public class UpdatableEntity<T> : EntityWrapper<T> { }
}
