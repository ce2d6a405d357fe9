using System;
using System.Collections.Generic;
using System.Data;
using Npgsql;

namespace QuabeLor.Data.Sige3
{
    /// <summary>
    /// The school database: a connection per call from Npgsql's pool, or the thread's open
    /// transaction when one was started with StartTransactionIfStartedByMe.
    /// </summary>
    public class Sige3Database
    {
        [ThreadStatic] private static NpgsqlConnection _tranConnection;
        [ThreadStatic] private static NpgsqlTransaction _transaction;
        [ThreadStatic] private static int _depth;
        [ThreadStatic] private static bool _rollbackOnly;

        public Sige3Database(string connectionString)
        {
            ConnectionString = connectionString;
            PropertiesProvider = new Sige3PropertiesProvider(this);
            MioDatabase = new MioDatabase(this);
        }

        public string ConnectionString { get; private set; }

        public Sige3PropertiesProvider PropertiesProvider { get; private set; }

        public MioDatabase MioDatabase { get; private set; }

        /// <summary>The establishment the application works for (Sige3AppBase.SetEntidadeIfNull sets it).</summary>
        public QuabeLor.Business.Entidades.Establecimento EntidadeActual { get; set; }

        /// <summary>
        /// Starts a transaction on this thread, or joins the open one; true when this call started it.
        /// Each start is ended by a commit or a rollback; the outermost one ends the transaction, which
        /// is rolled back if any joined part rolled back.
        /// </summary>
        public bool StartTransactionIfStartedByMe()
        {
            _depth++;
            if (_transaction != null) return false;
            _tranConnection = new NpgsqlConnection(ConnectionString);
            _tranConnection.Open();
            _transaction = _tranConnection.BeginTransaction();
            _rollbackOnly = false;
            return true;
        }

        public void CommitIfStartedByMe()
        {
            if (_transaction == null || --_depth > 0) return;
            if (_rollbackOnly) _transaction.Rollback();
            else _transaction.Commit();
            Reset();
        }

        public void RollbackIfStartedByMe()
        {
            if (_transaction == null) return;
            _rollbackOnly = true;
            if (--_depth > 0) return;
            _transaction.Rollback();
            Reset();
        }

        /// <summary>Drops this thread's transaction, if any, without committing it.</summary>
        public void Reset()
        {
            if (_transaction != null) _transaction.Dispose();
            if (_tranConnection != null) _tranConnection.Dispose();
            _transaction = null;
            _tranConnection = null;
            _depth = 0;
        }

        private T Run<T>(string sql, object[] args, Func<NpgsqlCommand, T> action)
        {
            bool own = _transaction == null;
            var connection = own ? new NpgsqlConnection(ConnectionString) : _tranConnection;
            try
            {
                if (own) connection.Open();
                using (var command = new NpgsqlCommand(sql, connection, _transaction))
                {
                    for (int i = 0; i < args.Length; i++)
                        command.Parameters.AddWithValue("p" + i, args[i] ?? DBNull.Value);
                    return action(command);
                }
            }
            finally
            {
                if (own) connection.Dispose();
            }
        }

        /// <summary>A new entity of that type on this database.</summary>
        public object CreateInstance(Type type)
        {
            return Activator.CreateInstance(type, this);
        }

        /// <summary>Runs a query whose values are the parameters @p0, @p1 ... and returns its rows.</summary>
        public DataTable Select(string sql, params object[] args)
        {
            return Run(sql, args, command =>
            {
                var table = new DataTable();
                using (var reader = command.ExecuteReader())
                    table.Load(reader);
                return table;
            });
        }

        public object ExecuteScalar(string sql, params object[] args)
        {
            return Run(sql, args, command => command.ExecuteScalar());
        }

        public int ExecuteNonQuery(string sql, params object[] args)
        {
            return Run(sql, args, command => command.ExecuteNonQuery());
        }

        /// <summary>Calls the database function of that name with the arguments given.</summary>
        public object CallFunction(string name, params object[] args)
        {
            var names = new List<string>();
            for (int i = 0; i < args.Length; i++) names.Add("@p" + i);
            return ExecuteScalar("SELECT " + name + "(" + string.Join(", ", names) + ")", args);
        }
    }

    /// <summary>The database functions the code calls by name.</summary>
    public class Sige3PropertiesProvider
    {
        private readonly Sige3Database _db;

        public Sige3PropertiesProvider(Sige3Database db)
        {
            _db = db;
        }

        /// <summary>Failed logins of the user in the last 15 minutes (boxed Int32), or null when there are none.</summary>
        public object GetIPCardBloqueado15(string user)
        {
            var n = _db.CallFunction("GetIPCardBloqueado15", user);
            return n == null || n == System.DBNull.Value ? null : (object)System.Convert.ToInt32(n);
        }

        private decimal Total(string function, long postoID, DateTime data)
        {
            return Convert.ToDecimal(_db.CallFunction(function, postoID, data.Date));
        }

        /// <summary>The day's totals of a workstation.</summary>
        public decimal VendasNormaisByPostoData(long postoID, DateTime data) { return Total("VendasNormaisByPostoData", postoID, data); }
        public decimal VendasSubsidiadasByPostoData(long postoID, DateTime data) { return Total("VendasSubsidiadasByPostoData", postoID, data); }
        public decimal VendasRefeicoesByPostoData(long postoID, DateTime data) { return Total("VendasRefeicoesByPostoData", postoID, data); }
        public decimal MultasRefeicoesByPostoData(long postoID, DateTime data) { return Total("MultasRefeicoesByPostoData", postoID, data); }

        /// <summary>Inserts a plan entry with the id it had in another instance.</summary>
        public object Plano_InsertWithID(long id, DateTime data, string descricao, bool igonar, bool isSaldoInicial, int mes, string pc,
            long refDocumento, long refFechoCaixa, long refPlano, DateTime upd, string usr, decimal valor)
        {
            return _db.CallFunction("Plano_InsertWithID", id, data, descricao, igonar, isSaldoInicial, mes, pc, refDocumento, refFechoCaixa, refPlano, upd, usr, valor);
        }

        /// <summary>Marks a user and a document as sent to the ERP.</summary>
        public object UtilizadorPrimaveraSetDataEnvio(long utilizadorId)
        {
            return _db.CallFunction("UtilizadorPrimaveraSetDataEnvio", utilizadorId);
        }

        public object DocumentoPrimaveraSetDataEnvio(long documentoId)
        {
            return _db.CallFunction("DocumentoPrimaveraSetDataEnvio", documentoId);
        }

        /// <summary>Marks a document as sent to the outside system.</summary>
        public object DocumentoTransferidoSetDataEnvio(long documentoId)
        {
            return _db.CallFunction("DocumentoTransferidoSetDataEnvio", documentoId);
        }

        public object Horario_DeleteByExternalids(string externalIds)
        {
            return _db.CallFunction("Horario_DeleteByExternalids", externalIds);
        }
    }

    /// <summary>Free SQL of the reports' filter queries.</summary>
    public class MioDatabase
    {
        private readonly Sige3Database _db;

        public MioDatabase(Sige3Database db)
        {
            _db = db;
        }

        public QuabeLor.Data.Reports.ReportList ExecuteSelect(string sql)
        {
            return new QuabeLor.Data.Reports.ReportList(_db.Select(sql));
        }
    }
}
