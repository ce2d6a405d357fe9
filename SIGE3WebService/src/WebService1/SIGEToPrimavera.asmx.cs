/*
 * Serves documents for export and accepts back lists of processed ids, marking each one as sent.
 * Every operation except Ping first checks the caller's credentials against fixed constants and
 * throws on a mismatch.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.Services;
using BusinessLayer;
using NLog;
using SIGEWebService;
using SIGEToPrimavera;

namespace WebService1
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class SIGEToPrimavera : System.Web.Services.WebService
    {
        private const string Username = "primavera";
        private const string Password = "<PASSWORD>";

        public SIGEToPrimavera()
        {
        }

        [WebMethod]
        public Result<string> Ping()
        {
            return Result.NewOk("Ok:1.4");
        }

        [WebMethod]
        public List<PrimaveraDocumento> GetDocuments(string userName, string password)
        {
            CheckPassword(userName, password);
            // Convert finds PrimaveraDocumento's constructor taking a Documento, so each returned
            // item already holds its lines and payment records.
            return EntityWrapper<QuabeLor.Business.Documentos.Documento>.Convert<PrimaveraDocumento>(QuabeLor.Business.Documentos.DocumentoList.GetToPrimavera());
        }

        [WebMethod]
        public void ReturnStudents(string userName, string password,string ListaAlunos,string dataHora)
        {
            CheckPassword(userName, password);
            // A null or empty list does nothing. Ids are handled one by one: for "12,x,34", id 12
            // is marked, then x throws, so 34 stays unmarked while 12 stays marked.
            if (ListaAlunos == null || ListaAlunos == "") return;
            string[] lista = ListaAlunos.Split(new char[] { ',' });
            foreach (string s in lista)
            {
                
                long id = 0;
                if (long.TryParse(s, out id))
                {
                    QuabeLor.Sige3.Business.Sige3AppBase.Database.PropertiesProvider.UtilizadorPrimaveraSetDataEnvio(id);
                }
                else
                    throw new Exception(string.Format("A string {0} não é convertivel para numero", s));
                
            }
        }

        [WebMethod]
        public void ReturnMovements(string userName, string password, string ListaMovimentos, string dataHora)
        {
            CheckPassword(userName, password);
            // Follows the same rules as ReturnStudents, but each id marks a document instead of a
            // student.
            if (ListaMovimentos == null || ListaMovimentos == "") return;
            string[] lista = ListaMovimentos.Split(new char[] { ',' });
            foreach (string s in lista)
            {

                long id = 0;
                if (long.TryParse(s, out id))
                {
                    QuabeLor.Sige3.Business.Sige3AppBase.Database.PropertiesProvider.DocumentoPrimaveraSetDataEnvio(id);
                }
                else
                    throw new Exception(string.Format("A string {0} não é convertivel para numero", s));

            }
        }

        /// <summary>
        /// Throws a plain Exception when either value differs, which ASMX returns to the caller as
        /// a SOAP fault.
        /// </summary>
        private static void CheckPassword(string userName, string password)
        {
            if (userName != Username || password != Password) throw new Exception("Password Inválida");
        }
    }
}
