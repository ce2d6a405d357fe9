using System;
using System.Linq;
using System.Text;
using QuabeLor.Data.Sige3;
using QuabeLor.Sige3.Business;
using SIGEWebService.DataClasses;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Backend.Tests
{
    /// <summary>
    /// The SIGE3 web service as the web app joins it (Global's LoadConfig hook), on the database
    /// SIGE3_TEST_DB that run-tests.sh makes from schema.sql.
    /// </summary>
    public static class Sige3
    {
        private static readonly object Lock = new object();
        private static SIGE3WebService.SIGE3WebService _service;

        public static SIGE3WebService.SIGE3WebService Service
        {
            get
            {
                lock (Lock)
                {
                    if (_service == null)
                    {
                        Sige3AppBase.Database = new Sige3Database(Environment.GetEnvironmentVariable("SIGE3_TEST_DB"));
                        WSUtilizador.LoadConfig = new QuabeLor.Sub<WSUtilizador>(SIGE3WebService.SIGE3WebService.LoadConfig);
                        _service = new SIGE3WebService.SIGE3WebService();
                    }
                    return _service;
                }
            }
        }

        /// <summary>Runs SQL with the values @p0, @p1 ... and answers its first value.</summary>
        public static object Scalar(string sql, params object[] args)
        {
            var ws = Service;
            return Sige3AppBase.Database.ExecuteScalar(sql, args);
        }

        /// <summary>Inserts a row and answers its ID.</summary>
        public static long Insert(string table, string columns, params object[] values)
        {
            return Convert.ToInt64(Scalar("INSERT INTO " + table + " (" + columns + ") VALUES (" +
                string.Join(", ", values.Select((v, i) => "@p" + i)) + ") RETURNING ID", values));
        }

        /// <summary>A name no other test uses.</summary>
        public static string Unique(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        public static string PdfText(byte[] pdf)
        {
            Assert.Equal("%PDF", Encoding.ASCII.GetString(pdf, 0, 4));
            return Encoding.GetEncoding("ISO-8859-1").GetString(pdf);
        }
    }
}
