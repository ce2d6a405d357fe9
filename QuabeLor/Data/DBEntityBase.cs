/*
 * Maps entity classes to database tables by reflection and gives them reading, inserting and
 * updating by ID. DBEntityBase finds each type's column properties once and caches them. It fills
 * an entity from a DataRow and builds parameterized INSERT and UPDATE statements whose @p names
 * follow the column order. DBEntityList fills itself from the same SELECT, and DBEntity and
 * DBEntityExternal add static lookups by ID and by external ID. Failures are kept as a message for
 * ErrorMsg rather than thrown, and every SELECT built here orders by ID, so the first match is the
 * lowest ID.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using QuabeLor.Data.Sige3;

namespace QuabeLor.Data
{
    public enum Deleteds
    {
        NotDeleted = 0,
        Deleted = 1,
        /// <summary>
        /// UnDeleted has the same value as NotDeleted, so the two compare equal.
        /// </summary>
        UnDeleted = 0
    }

    public interface IDBEntityBase
    {
        long ID { get; set; }
        bool Select(long id);
        long Insert();
        bool Update();
        bool UpdateOrInsert();
        string ErrorMsg();
    }

    /// <summary>A property that is not a column of the entity's table.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NoColumnAttribute : Attribute { }

    /// <summary>
    /// Base of the entities: maps the entity's simple public read/write properties to the columns of
    /// its table (tbl + the class name, without a "db" prefix) by reflection.
    /// </summary>
    public abstract class DBEntityBase : IDBEntityBase
    {
        /// <summary>
        /// Shared by all threads and filled once per entity type.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, PropertyInfo[]> Columns = new ConcurrentDictionary<Type, PropertyInfo[]>();
        private string _error = "";

        protected DBEntityBase(Sige3Database db)
        {
            Database = db;
        }

        [NoColumn]
        public Sige3Database Database { get; set; }

        public long ID { get; set; }

        public Deleteds deleted { get; set; }

        public virtual string TableName
        {
            get
            {
                var name = GetType().Name;
                // Utilizador maps to tblUtilizador and a class named dbFoo maps to tblFoo;
                // subclasses may override the name.
                return "tbl" + (name.StartsWith("db") ? name.Substring(2) : name);
            }
        }

        private static bool IsSimple(Type t)
        {
            // A nullable type counts by its underlying type, so DateTime? is a column just as
            // DateTime is.
            t = Nullable.GetUnderlyingType(t) ?? t;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime) || t == typeof(byte[]);
        }

        internal static PropertyInfo[] ColumnsOf(Type type)
        {
            // Keeps public instance properties that are readable, have a public setter, are not
            // indexers, have a simple type and lack NoColumn. Of several properties whose names
            // differ only in case, only the first is kept. Navigation properties holding an entity
            // or a list never become columns.
            return Columns.GetOrAdd(type, t => t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && IsSimple(p.PropertyType)
                    && p.GetSetMethod() != null && !p.IsDefined(typeof(NoColumnAttribute), true))
                .GroupBy(p => p.Name.ToLowerInvariant()).Select(g => g.First()).ToArray());
        }

        /// <summary>Sets the properties from a row of the entity's table (columns matched without case).</summary>
        public void Fill(DataRow row)
        {
            foreach (var p in ColumnsOf(GetType()))
            {
                // A property with no matching column in the row is left as it is.
                if (!row.Table.Columns.Contains(p.Name)) continue;
                var value = row[p.Name];
                // A NULL sets reference and nullable properties to null and leaves a plain value
                // type at its current value.
                if (value == DBNull.Value) { if (!p.PropertyType.IsValueType || Nullable.GetUnderlyingType(p.PropertyType) != null) p.SetValue(this, null); continue; }
                var type = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                // Enums are built from the stored number. Other values are converted, so a numeric
                // column of another width still fits a long or float property.
                p.SetValue(this, type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type));
            }
        }

        private object ValueOf(PropertyInfo p)
        {
            var value = p.GetValue(this);
            // Enums are written as their int value, the form Fill reads back.
            if (value != null && value.GetType().IsEnum) return Convert.ToInt32(value);
            return value;
        }

        /// <summary>The SELECT of the entity's table with a WHERE clause on the parameters @p0 ...</summary>
        public static DataTable SelectRows(Sige3Database db, string table, string where, params object[] args)
        {
            // The WHERE text is inserted as is, and its values travel as the parameters @p0, @p1
            // and onward in argument order; ORDER BY ID makes the first row the lowest ID.
            return db.Select("SELECT * FROM " + table + (string.IsNullOrEmpty(where) ? "" : " WHERE " + where) + " ORDER BY ID", args);
        }

        public virtual bool Select(long id)
        {
            var rows = SelectRows(Database, TableName, "ID = @p0", id).Rows;
            // When no row is found the entity keeps its current values.
            if (rows.Count == 0) return false;
            Fill(rows[0]);
            return true;
        }

        public virtual long Insert()
        {
            try
            {
                // ID is left out so the database assigns it. The parameters follow the column
                // order: columns A and B give (A, B) VALUES (@p0, @p1).
                var cols = ColumnsOf(GetType()).Where(p => p.Name != "ID").ToArray();
                var sql = "INSERT INTO " + TableName + " (" + string.Join(", ", cols.Select(p => p.Name)) + ") VALUES ("
                    + string.Join(", ", cols.Select((p, i) => "@p" + i)) + ") RETURNING ID";
                ID = Convert.ToInt64(Database.ExecuteScalar(sql, cols.Select(ValueOf).ToArray()));
                return ID;
            }
            catch (Exception ex)
            {
                // Any exception becomes the error message and a result of 0, with ID unchanged.
                _error = ex.Message;
                return 0;
            }
        }

        public virtual bool Update()
        {
            try
            {
                var cols = ColumnsOf(GetType()).Where(p => p.Name != "ID").ToArray();
                var args = cols.Select(ValueOf).ToList();
                args.Add(ID);
                // The ID is the last parameter: with three columns the statement ends WHERE ID =
                // @p3.
                var sql = "UPDATE " + TableName + " SET " + string.Join(", ", cols.Select((p, i) => p.Name + " = @p" + i)) + " WHERE ID = @p" + cols.Length;
                // Succeeds only when exactly one row changed; zero rows means no row has that ID.
                if (Database.ExecuteNonQuery(sql, args.ToArray()) == 1) return true;
                _error = "Não existe o registo " + ID + " em " + TableName;
                return false;
            }
            catch (Exception ex)
            {
                _error = ex.Message;
                return false;
            }
        }

        public virtual bool UpdateRow()
        {
            return Update();
        }

        public virtual bool UpdateOrInsert()
        {
            // An ID of 0 marks an entity not yet stored.
            return ID == 0 ? Insert() > 0 : Update();
        }

        public string ErrorMsg()
        {
            return _error;
        }

        /// <summary>Records why an operation was refused; 0 for the caller to return.</summary>
        protected long Fail(string message)
        {
            _error = message;
            return 0;
        }

        /// <summary>The first entity of type T whose row meets the WHERE clause, or null.</summary>
        public static T GetWhere<T>(Sige3Database db, string where, params object[] args) where T : DBEntityBase
        {
            // A throwaway instance supplies the table name, so T needs a public constructor taking
            // a Sige3Database. A second instance is filled only when a row exists.
            var rows = SelectRows(db, ((T)Activator.CreateInstance(typeof(T), db)).TableName, where, args).Rows;
            if (rows.Count == 0) return null;
            var entity = (T)Activator.CreateInstance(typeof(T), db);
            entity.Fill(rows[0]);
            return entity;
        }
    }

    /// <summary>Base of the entity lists: fills itself from the rows of the entity's table.</summary>
    public class DBEntityList<T> : List<T> where T : DBEntityBase
    {
        public DBEntityList(Sige3Database db)
        {
            Database = db;
        }

        public Sige3Database Database { get; private set; }

        public void SelectWhere(string where, params object[] args)
        {
            // Cleared first, so each call replaces the contents rather than adding to them.
            Clear();
            foreach (DataRow row in DBEntityBase.SelectRows(Database, ((T)Activator.CreateInstance(typeof(T), Database)).TableName, where, args).Rows)
            {
                var entity = (T)Activator.CreateInstance(typeof(T), Database);
                entity.Fill(row);
                Add(entity);
            }
        }

        public void SelectAll()
        {
            // Takes every row not marked deleted.
            SelectWhere("deleted = 0");
        }
    }
}

namespace QuabeLor.Data
{
    using QuabeLor.Sige3.Business;

    /// <summary>Entity with the lookups its callers make by id, on the application's database or another.</summary>
    public abstract class DBEntity<T> : DBEntityBase where T : DBEntity<T>
    {
        protected DBEntity(Sige3Database db) : base(db) { }

        public static T GetByID(Sige3Database db, long id)
        {
            // No deleted condition applies, so a row marked deleted is still returned.
            return GetWhere<T>(db, "ID = @p0", id);
        }

        public static T GetByID(long id)
        {
            // The same lookup, run on the application's database.
            return GetByID(Sige3AppBase.Database, id);
        }

        public static T GetWhere(string where, params object[] args)
        {
            return GetWhere<T>(Sige3AppBase.Database, where, args);
        }

        public static List<T> SelectList(string where, params object[] args)
        {
            var list = new DBEntityList<T>(Sige3AppBase.Database);
            list.SelectWhere(where, args);
            return list;
        }
    }

    /// <summary>Entity that outside systems know by their own id.</summary>
    public abstract class DBEntityExternal<T> : DBEntity<T> where T : DBEntityExternal<T>
    {
        protected DBEntityExternal(Sige3Database db) : base(db) { }

        public string ExternalID { get; set; }

        public static T GetByExternalID(string externalID)
        {
            // An empty or null id returns null without a query, and only rows not marked deleted
            // match.
            return string.IsNullOrEmpty(externalID) ? null : GetWhere("ExternalID = @p0 AND deleted = 0", externalID);
        }
    }
}
