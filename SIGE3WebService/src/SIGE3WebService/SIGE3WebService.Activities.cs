/*
 * Partial SOAP web service class that checks portal logins and exposes list, save and delete
 * operations for activities, activity levels, classes, class schedules and user enrolments, plus
 * access queries and document PDFs. Most methods first write a line to the "webService" custom
 * log: the HH:mm:ss time, the method name and its arguments. Save methods pass the received data
 * object to its own InsertOrUpdate. Delete methods load the business entity by ID, wrap it in the
 * matching WS class and call its Apagar. CheckLogin returns a Result whose errors carry
 * user-facing messages in Portuguese.
 */
using QuabeLor;
using QuabeLor.Applications;
using QuabeLor.Business;
using QuabeLor.Business.Acessos;
using QuabeLor.Business.Actividades;
using QuabeLor.Business.ActividadeNivels;
using QuabeLor.Business.ActividadeTurmaHorarios;
using QuabeLor.Business.ActividadeTurmas;
using QuabeLor.Business.Cartoes;
using QuabeLor.Business.Documentos;
using QuabeLor.Business.UtilizadorIncricaoActividades;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Resources;
using QuabeLor.Sige3.Business;
using QuabeLor.SIGE3.Reports.Financeiros.Documentos;
using QuabeLor.WebServices.DataClasses;
using NLog;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Web;
using System.Web.Services;

namespace SIGE3WebService
{
    public partial class SIGE3WebService : System.Web.Services.WebService
    {
        static bool Started = false;

        #region Login

        [WebMethod]
        public QuabeLor.Result CheckLogin(string user, string Pass, UtilizadorTipos tipo)
        {
            // Logged before any check, so blocked and failed attempts are recorded too.
            MioApplicationBase.LogCustomInFile("webService", System.DateTime.Now.ToString("HH:mm:ss") + $"; CheckLogin; {user}, {(int)tipo}");

            QuabeLor.Result r = QuabeLor.Result.NewOk();

            long card = 0;
            // If user is not numeric, TryParse leaves card at 0, and both lookups below then
            // search with 0.
            long.TryParse(user, out card);

            // The failed-attempt limit is checked only when WebBloqueioIP is false.
            if (!QuabeLor.Business.MioApplication.SIGE.Web.Params.WebBloqueioIP)
            {
                object cnt = Sige3AppBase.Database.PropertiesProvider.GetIPCardBloqueado15(user);

                if (cnt != null)
                {
                    // A count of 3 or more returns "Login bloqueado" at once, skipping the lookups
                    // and the failure registration below; a count of 1 gives ct = 3 - 1 = 2
                    // attempts left.
                    int ct = 0;
                    if ((int)cnt < 3) ct = (3 - (int)cnt);
                    else return QuabeLor.Result.Error("Login bloqueado");
                    if (r.NotOk) r = QuabeLor.Result.Error("Falha na autenticação, tem mais " + ct + " tentativas");
                }
            }           
            
            // Card logins find the card by number and check the PIN of its owner; every other type
            // finds the user by process number and type and checks the web password.
            if (tipo == UtilizadorTipos.Cartao)
            {
                Cartao c = Cartao.GetByCardNumber(Sige3AppBase.Database, card);               
                
                // Each later check also tests r.Ok, so after the first error nothing else runs and
                // a null card or user is never dereferenced.
                if (r.Ok && c == null) r = Result.Error("Cartão não existe.");
                
                // Expiry applies only when ValidadeActiva is set, and it is measured against
                // Sige3AppBase.Now.
                if (r.Ok && c.ValidadeActiva && c.DataValidade < Sige3AppBase.Now) r = Result.Error("Valida do cartão espirada.");

                if (r.Ok)
                {
                    Utilizador u = c.GetUtilizador();
                    if (r.Ok && u == null) r = Result.Error("Cartão não existe.");
                    if (r.Ok && u.Pin != Pass) r = Result.Error("Pin errado.");
                }
            }
            else
            {
                // The parsed user number serves as the process number, and the enum is passed as
                // its integer value.
                Utilizador u = Utilizador.GetByProcessoTipo(card, (int)tipo);
                if (r.Ok && u == null) r = Result.Error("Cartão não existe.");                
                // A user with no web password gets the same message as a missing user.
                if (r.Ok && String.IsNullOrEmpty(u.AcesoWeb)) r = Result.Error("Cartão não existe.");
                if (r.Ok && u.AcesoWeb != Pass) r = Result.Error("Pin errado.");
            }

            // Every failed check records an invalid portal access with the client IP, the user and
            // a time two hours after now; with no HttpContext the IP is null.
            if (r.NotOk) AcessoPortalInvalido.Registar(HttpContext.Current?.Request.UserHostAddress, user, "", System.DateTime.Now.AddHours(2));
            

            return r;
        }

        #endregion

        #region Actividades

        [WebMethod]
        public List<WSActividade> GetAllActividade()
        {
            return WSActividade.GetAll();
        }

        [WebMethod]
        public QuabeLor.Result<long> SalvarActividade(WSActividade item)
        {
            // Serializing and logging sit inside try, so a failure there is only logged and the
            // save still runs.
            try
            {
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(item);
                MioApplicationBase.LogCustomInFile("webService", System.DateTime.Now.ToString("HH:mm:ss") + $"; SalvarActividade; {json}");
            }
            catch (Exception ex)
            {
                MioApplicationBase.Log(ex);
            }
            // This always passes true; the caller cannot choose the flag here, unlike the schedule
            // and enrolment saves.
            return item.InsertOrUpdate(true);
        }
        #endregion

        #region ActividadeNiveis

        [WebMethod]
        public List<WSActividadeNivel> GetAllActividadeNivel()
        {
            return WSActividadeNivel.GetAll();
        }
        [WebMethod]
        public QuabeLor.Result<long> SalvarActividadeNivel(WSActividadeNivel item)
        {
            try
            {
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(item);
                MioApplicationBase.LogCustomInFile("webService", System.DateTime.Now.ToString("HH:mm:ss") + $"; SalvarActividadeNivel; {json}");
            }
            catch (Exception ex)
            {
                MioApplicationBase.Log(ex);
            }
            return item.InsertOrUpdate(true);
        }
        #endregion

        #region ActividadeTurma
        [WebMethod]
        public List<WSActividadeTurma> GetAllActividadeTurma()
        {
            return WSActividadeTurma.GetAll();
        }
        [WebMethod]
        public QuabeLor.Result<long> SalvarActividadeTurma(WSActividadeTurma item)
        {
            try
            {
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(item);
                MioApplicationBase.LogCustomInFile("webService", System.DateTime.Now.ToString("HH:mm:ss") + $"; SalvarActividadeTurma; {json}");
            }
            catch (Exception ex)
            {
                MioApplicationBase.Log(ex);
            }
            return item.InsertOrUpdate(true);
        }

        [WebMethod]
        public QuabeLor.Result<bool> ApagarActividadeTurma(long ID)
        {
            MioApplicationBase.LogCustomInFile("webService", System.DateTime.Now.ToString("HH:mm:ss") + $"; ApagarActividadeTurma; {ID}");

            // The ActividadeTurma loaded by ID is wrapped in WSActividadeTurma, and that wrapper's
            // Apagar performs the delete and reports the result.
            WSActividadeTurma at = new WSActividadeTurma(ActividadeTurma.GetByID(ID));
            return at.Apagar();
        }
        #endregion

        #region ActividadeTurmaHorario
        [WebMethod]
        public List<WSActividadeTurmaHorario> GetAllActividadeHorario()
        {
            return WSActividadeTurmaHorario.GetAll();
        }
        [WebMethod]
        public QuabeLor.Result<long> SalvarActividadeTurmaHorario(WSActividadeTurmaHorario item, bool novo)
        {
            try
            {
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(item);
                MioApplicationBase.LogCustomInFile("webService", System.DateTime.Now.ToString("HH:mm:ss") + $"; SalvarActividadeTurmaHorario; {json}, {novo}");
            }
            catch (Exception ex)
            {
                MioApplicationBase.Log(ex);
            }
            // The caller's novo flag is passed through to InsertOrUpdate.
            return item.InsertOrUpdate(novo);
        }

        [WebMethod]
        public QuabeLor.Result<bool> ApagarActividadeHorario(long ID)
        {
            MioApplicationBase.LogCustomInFile("webService", System.DateTime.Now.ToString("HH:mm:ss") + $"; ApagarActividadeHorario; {ID}");

            WSActividadeTurmaHorario at = new WSActividadeTurmaHorario(ActividadeTurmaHorario.GetByID(ID));
            return at.Apagar();
        }
        #endregion

        #region UtilizadorActividade
        [WebMethod]
        public List<WSUtilizadorActividade> GetAllUtilizadorActividade()
        {
            return WSUtilizadorActividade.GetAll();
        }

        [WebMethod]
        public QuabeLor.Result<long> SalvarUtilizadorActividade(WSUtilizadorActividade item, bool novo)
        {
            try
            {
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(item);
                MioApplicationBase.LogCustomInFile("webService", System.DateTime.Now.ToString("HH:mm:ss") + $"; SalvarActividadeTurma; {json}, {novo}");
            }
            catch (Exception ex)
            {
                MioApplicationBase.Log(ex);
            }
            return item.InsertOrUpdate(novo);
        }

        [WebMethod]
        public QuabeLor.Result<bool> ApagarUtilizadorActividade(long ID)
        {
            MioApplicationBase.LogCustomInFile("webService", System.DateTime.Now.ToString("HH:mm:ss") + $"; ApagarUtilizadorActividade; {ID}");

            // Enrolments are loaded as UtilizadorInscricaoActividade and deleted through the
            // WSUtilizadorActividade wrapper.
            WSUtilizadorActividade at = new WSUtilizadorActividade(UtilizadorInscricaoActividade.GetByID(ID));
            return at.Apagar();
        }
        #endregion

        #region UltimoAcessos

        [WebMethod]
        public List<WSUltimoAcesso> GetUltimoAcessoByTurmaDia(long turmaid, DateTime dia)
        {
            MioApplicationBase.LogCustomInFile("webService", System.DateTime.Now.ToString("HH:mm:ss") + $"; GetUltimoAcessoByTurmaDia; {turmaid}, {dia}");
            return WSUltimoAcesso.GetUltimoAcessoByTurmaDia(turmaid, dia);
        }

        [WebMethod]
        public List<WSAcessoContagem> GetDiasByTurmaDatas(long turmaid, DateTime dataI, DateTime dataF)
        {
            MioApplicationBase.LogCustomInFile("webService", System.DateTime.Now.ToString("HH:mm:ss") + $"; GetDiasByTurmaDatas; {turmaid}, {dataI}, {dataF}");
            // Counts accesses for the class over the range from dataI to dataF, not over a single
            // day.
            return WSAcessoContagem.GetUltimoAcessoByTurmaDia(turmaid, dataI, dataF);
        }

        [WebMethod]
        public byte[] GetImpressaoPDFbyDoc(long documentoid)
        {
            MioApplicationBase.LogCustomInFile("webService", System.DateTime.Now.ToString("HH:mm:ss") + $"; GetImpressaoPDFbyDoc; {documentoid}");
            Documento d = Documento.GetByID(Sige3AppBase.Database, documentoid);
            // An unknown document ID returns a null byte array instead of an error.
            if (d == null) return null;
            // The found document is printed to PDF, and the method returns the bytes of that PDF.
            return NewDocumento_Print.PrintPDF(d);
        }

        #endregion
    }
}
