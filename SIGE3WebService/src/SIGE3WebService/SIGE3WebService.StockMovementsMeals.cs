/*
 * Exposes SOAP web methods for products, user groups, users, discipline colours, stock movements,
 * periods and menus, warehouses, meal marking and cancellation, and user zones. Most methods first
 * write a "webService" log line with the time (HH:mm:ss, no date), the method name and its
 * arguments, then act. Methods that take external IDs resolve them to local records and pass the
 * internal IDs on to SetEscalao or AlterarFoto. The three meal methods that take a user and a list
 * check the same guards in the same order and return a one-element error list on the first
 * failure. The stock methods build and insert a ProdutoIO and treat an id of 0 as failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Web;
using System.Web.Services;
using BusinessLayer.ViewModels;
using QuabeLor;
using QuabeLor.Applications;
using QuabeLor.Business;
using QuabeLor.Business.Disciplinas;
using QuabeLor.Business.Escaloes;
using QuabeLor.Business.Refeicoes;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Resources;
using QuabeLor.Sige3.Business;
using QuabeLor.Business.Armazems;
using QuabeLor.Business.Produtos;
using QuabeLor.Business.Produtos.IOs;
using QuabeLor.Business.Utilizadores.Grupos;
using QuabeLor.Data;
using QuabeLor.Data.Sige3;
using QuabeLor.SIGE3.Reports;
using QuabeLor.Resources;
using QuabeLor.WebServices.DataClasses;

using System.Collections.Generic;
using QuabeLor.Applications;
using QuabeLor.Business.Turmas;
using QuabeLor.Data;
using Newtonsoft.Json;
using NLog;
using NLog.Config;
using SIGE3WebService.DataClasses;
using SIGEWebService.DataClasses;
using LogLevel = NLog.LogLevel;

namespace SIGE3WebService
{
    /// <summary>
    /// Summary description for SIGE3WebService
    /// </summary>
    public partial class SIGE3WebService : System.Web.Services.WebService
    {
        /// <summary>
        /// Static lock object shared by every caller of WriteLog in the process, so appends from
        /// concurrent requests run one at a time.
        /// </summary>
        private static object rlog = new object();

        /// <summary>
        /// Appends one line to logs.txt in the application's base directory. Newlines are stripped
        /// so each call stays on one line. The prefix is the short date and short time, then
        /// seconds and milliseconds without padding: a call at 14:05:07.042 ends its prefix with
        /// ":7:42 | ". The short date and time follow the current culture.
        /// </summary>
        public static void WriteLog(string texto)
        {
            // The lock stops two requests in this process from opening the file for append at the
            // same moment.
            lock (rlog)
            {
                //log stats
                texto = texto.Replace("\n", "");

                string path = AppDomain.CurrentDomain.BaseDirectory;
                File.AppendAllText(Path.Combine(path, "logs.txt"), DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + ":" + DateTime.Now.Second + ":" + DateTime.Now.Millisecond + " | " + texto + "\r\n");
            }
        }

        #region Produto
        /// <summary>
        /// Both product lists come straight from WSProduto. Neither call is logged.
        /// </summary>
        [WebMethod]
        public List<WSProduto> GetAllProdutoWithExternalID()
        {
            return WSProduto.GetWithExternalID();
        }

        [WebMethod]
        public List<WSProduto> GetAllProdutoWithoutExternalID()
        {
            return WSProduto.GetWithoutExternalID();
        }
        #endregion

        #region Utilizador Grupo
        [WebMethod]
        public WSUtilizadorGrupo GetUtilizadorGrupoByExternalID(string externalID)
        {
            // The log uses only the time of day. The method name and its arguments follow,
            // separated by "; ".
            CalteviaApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; GetUtilizadorGrupoByExternalID; " + externalID);
            // The lookup result is cast directly to the web-service type, with no null check in
            // this method.
            return (WSUtilizadorGrupo)UtilizadorGrupo.GetByExternalID(externalID);
        }

        [WebMethod]
        public Result<long> SalvarUtilizadorGrupoByExternalID(WSUtilizadorGrupo grupo)
        {
            // Serialisation here serves only the log line. It is wrapped so that a serialisation
            // or logging failure is recorded as an exception and does not stop the save below.
            try
            {
                var json = JsonConvert.SerializeObject(grupo);
                CalteviaApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SalvarUtilizadorGrupoByExternalID; " + json);
            }
            catch (Exception e)
            {
                CalteviaApplicationBase.Log(e);
            }
            // ObjectCopy.Copy receives the incoming group and the GetByExternalID lookup as a
            // delegate. The Result<long> it produces is returned unchanged.
            return ObjectCopy.Copy<WSUtilizadorGrupo>(grupo, UtilizadorGrupo.GetByExternalID);
        }
        #endregion

        #region Utilizador

        [WebMethod]
        public Result<bool> SetEscalaoByExternalID(string UtilizadorExternalID, string EscalaoExternalID)
        {
            CalteviaApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SetEscalaoByExternalID; " + UtilizadorExternalID + ", " + EscalaoExternalID);

            // Both external IDs must resolve before anything changes. The user is checked first,
            // so when both IDs are unknown only the user error is returned.
            var utilizador = Utilizador.GetByExternalID(UtilizadorExternalID);

            if (utilizador == null)
                return Result<bool>.Error("Não existe utilizador com o external ID:" + UtilizadorExternalID);

            var escalao = dbEscalao.GetByExternalID(EscalaoExternalID);
            if (escalao == null)
                return Result<bool>.Error("Não existe escalao com o external ID:" + EscalaoExternalID);

            // SetEscalao works on internal IDs, and its Result<bool> is returned as is.
            return SetEscalao(utilizador.ID, escalao.ID);
        }

        [WebMethod]
        public Result<long> AlterarFotoUtilizadorByExternalID(string UtilizadorExternalID, byte[] foto)
        {
            CalteviaApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; AlterarFotoUtilizadorByExternalID; " + UtilizadorExternalID + ", " + foto);

            // SoapHexBinary renders the bytes as a hex string. ToUpper makes the comparison below
            // independent of the letter case of that string.
            var bytes = new SoapHexBinary(foto);
            string s = bytes.ToString().ToUpper();

            // When the uploaded bytes match this fixed literal exactly, the call returns Ok(0). In
            // that case it writes no access record, looks up no user and changes no photo.
            if (s == "FFD8FFE000104A46494600010101006000600000FFE100224578696600004D4D002A00000008000101120003000000010001000000000000FFDB0043000201010201010202020202020202030503030303030604040305070607070706070708090B0908080A0807070A0D0A0A0B0C0C0C0C07090E0F0D0C0E0B0C0C0CFFDB004301020202030303060303060C0807080C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0CFFC00011080041003203012200021101031101FFC4001F0000010501010101010100000000000000000102030405060708090A0BFFC400B5100002010303020403050504040000017D01020300041105122131410613516107227114328191A1082342B1C11552D1F02433627282090A161718191A25262728292A3435363738393A434445464748494A535455565758595A636465666768696A737475767778797A838485868788898A92939495969798999AA2A3A4A5A6A7A8A9AAB2B3B4B5B6B7B8B9BAC2C3C4C5C6C7C8C9CAD2D3D4D5D6D7D8D9DAE1E2E3E4E5E6E7E8E9EAF1F2F3F4F5F6F7F8F9FAFFC4001F0100030101010101010101010000000000000102030405060708090A0BFFC400B51100020102040403040705040400010277000102031104052131061241510761711322328108144291A1B1C109233352F0156272D10A162434E125F11718191A262728292A35363738393A434445464748494A535455565758595A636465666768696A737475767778797A82838485868788898A92939495969798999AA2A3A4A5A6A7A8A9AAB2B3B4B5B6B7B8B9BAC2C3C4C5C6C7C8C9CAD2D3D4D5D6D7D8D9DAE2E3E4E5E6E7E8E9EAF2F3F4F5F6F7F8F9FAFFDA000C03010002110311003F00FE7FE8A28A0028A28A0028A28A0028A28A002BD9BF60AD13E19788BF696D2ECFE2D5F697A7F8567B0D444126AEF7B1E8EDAA7D8A73A726A3258FFA5C762D782DD667B7C48B1B310C9CBAF8CD769F037E34DD7C09F1D0D72DFC3FE0EF1386B596CE6D3BC4DA1DBEAF613C722ED3FBB9549490705658CA48847CAC3241A8BB09EDA1FA09E12FD88BC37E13F0D7C72D7FC73F04FF0067EF0CEB5A15CF821BC336FAEF8FB5D6F03CFA76A76DAB34B7DA6EA169AB799749746CE0910BDDCEA8639D06C2AC8BC1DCFEC61F0F7E327FC12A752F1DF86BC23A7689F1823F11789FC5513E93AA5EDC585C787B489F4B86EF4BB686E2E24DCB047ABA5DA4CC6498C1A7DC79923921ABC893FE0ABBF117508BC4D61AF681F0DFC53E1AF1243A45A2786F53F0E47FD8DA2DBE95F6BFB0C1636F0B462DE38FEDD7448524C8D3C8EE5DDD99B1BE177FC14CFE277C11F1A78075BF0837873C3F27C32D7F5EF10F87ED2D74A46B4B493598A186FADDA372C1ED9A1852258D89DA85864E735314EFAEDAFF00C0FF0083FE4377E9E5F96BFD7CF73D3FFE0A6BFB23FC3CFD94FF0066EF843A5F86F48F2FE21687E21F11783BE21EB5FDA13DC2EB1AC58D87876F2E205899CC312D8DDEAB7B600C289E60B3DEC5CB035F155773E39FDA1BC4FF00123E1568BE10D6AFBFB434ED0F5FD5FC4D15C4C0BDE4F7DAA476297724B2924C9B869F6E46790C5CE4EEE386AA93BFF5F7FE228E8AC14514548C2BECAF87FF00B08E87ABFF00C13334BF8C76FF000A7E3B7C4CD6B53BEF135A6A7AA7853528E1F0FF008221D36DECA482EF508C69374CD137DAA591F75CDB8296AF865E5D7E35AF49F1DFED1B79E3AFD983E1E7C31974BB5B7B2F87BABEB7ABDBDF23B19AF1B531601D1D4F0047F604DA4727CC6CF414FC80FACACFFE09C9F07DBF6BB5FD9566BCF888DF1D9AD4694DE2E4D5ECD7C2B0F898DAFDA0E9DFD986CBED2D68B2FF00A19BBFB6062FFBF106CFDD1E1EEBE07FC03D6BF60DD0FE2368BE01F8CCDE32F13F8B2FBC05636D3FC48D324B18751874EB3B88AF5A3FEC247921696F0036FE6A3058F1E7E5B72C7A87FC158E4BDF16FF00C2C65F84FE0CB7F8F8FA20D164F8851EA1A807693EC1F603AA8D3FCEFB32EA860E4CE079425266100970E3C32E7F695D425FD92B47F84F1E9D6F0D9E8DE32BCF1945A9A4AE2E4CD7165696862C7DD0AA2D15830E72E7B014D75BF97E7AFE01AE8D79FE5A7E363E9FF10FEC29F03F51FDA2FE277ECF1E1CB9F8AEDF16BE1BE97E2010F8B2EF50D3E4F0FF0088358D06CEE2EEFED3FB2C5B24F696D28B2BC8A1B837D3B65617784091962F852BEB2F1DFF00C15157C5B7DE34F18E9FF097C0FE1FF8D5F122C2FF004DF12F8EED6E2F2469D7508A58352B9B5B092436D6B77790CD2A4B2A8651E7CE61480BA94F936A354F5FE9FF00562B4B7F5E5FF0428A28A6485145140051451400514514005145140051451400514514005145140051451401FFD9")
                return Result<long>.NewOk(0);

            // The access record is written before the user lookup, so it is logged even when the
            // external ID turns out to be unknown.
            RegistoAcessoInformacaoHelper.Log("Imagem Utilizador ExternalID:" + UtilizadorExternalID, "Read", "tblImagem");

            var utilizador = Utilizador.GetByExternalID(UtilizadorExternalID);

            if (utilizador == null)
                return Result<long>.Error("Não existe utilizador com o external ID:" + UtilizadorExternalID);

            // AlterarFoto takes the internal user ID, and its Result<long> is returned as is.
            return AlterarFoto(utilizador.ID, foto);

        }

        [WebMethod]
        public bool ActualizarChaveUtilizador(long processo, string ExternalID)
        {
            CalteviaApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; ActualizarChaveUtilizador; " + processo + ", " + ExternalID);
            
            // The type is fixed to 0 here. ActualizarChaveUtilizadorTipo follows the same flow
            // with a type chosen by the caller.
            var utlz = Utilizador.GetByProcessoTipo(processo, 0);

            // A missing user counts as success (true) and nothing is written.
            if (utlz == null)
                return true;

            // Equal IDs skip the database write. String == is ordinal and case-sensitive, so "ab"
            // against "AB" still updates.
            if (utlz.ExternalID == ExternalID)
                return true;

            utlz.ExternalID = ExternalID;

            // Only a real change reaches Update, and its bool becomes the reply.
            return utlz.Update();
        }

        [WebMethod]
        public bool ActualizarChaveUtilizadorTipo(long processo, string ExternalID, UtilizadorTipos utipo)
        {
            // The enum is logged as its integer value, the same int that is passed to
            // GetByProcessoTipo.
            CalteviaApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; ActualizarChaveUtilizadorTipo; " + processo + ", " + ExternalID + ", " + (int)utipo);
            
            var utlz = Utilizador.GetByProcessoTipo(processo, (int)utipo);

            if (utlz == null)
                return true;

            if (utlz.ExternalID == ExternalID)
                return true;

            utlz.ExternalID = ExternalID;
            
            return utlz.Update();
        }
        #endregion

        [WebMethod]
        public Result MudarCoresDaDisciplina(long ID, int corBack, int corText)
        {
            CalteviaApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; MudarCoresDaDisciplina; " + ID + ", " + corBack + ", " + corText);
            
            var disciplina = Disciplina.GetByID(Sige3AppBase.Database, ID);
            // An unknown ID returns IDInvalido before any colour is touched.
            if (disciplina == null) 
                return Result.IDInvalido(ID, "ID");

            // The colours arrive as packed 32-bit ARGB integers, and FromArgb(int) reads alpha
            // from the top byte. For example, -16777216 (0xFF000000) is opaque black, while
            // 16711680 (0x00FF0000) is red with alpha 0.
            disciplina.ColorBack = Color.FromArgb(corBack);
            disciplina.ColorText = Color.FromArgb(corText);
            
            // DoUpdate saves both colours in one update and wraps the outcome in a Result.
            return Result.DoUpdate(disciplina);
        }

        //BAIXO SERÃO FUNÇÕES RELACIONADAS COM O STOCK
        [WebMethod]
        public Result MovimentarStock(string produtoExternalID, ProdutoIOTipo tipo, float quant, string armazemExternalID, string descricao, decimal precounitario)
        {
            CalteviaApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; MovimentarStock; " + produtoExternalID + ", " + (int)tipo + ", " + quant + ", " + armazemExternalID + ", " + descricao + ", " + precounitario);
            // Records one stock movement for a product and a warehouse given by external IDs. An
            // unknown warehouse returns an error that quotes the external ID.
            var produto = Produto.GetByExternalID(produtoExternalID);
            var armazem = Armazem.GetByExternalID(armazemExternalID);
            if (armazem == null) return Result.Error("Armazém inválido: " + armazemExternalID);

            // The movement is built on the shared database handle and filled in field by field. No
            // Data is assigned here, unlike MovimentarStockDataByID.
            var IO = new ProdutoIO(Sige3AppBase.Database);
            IO.Produto = produto;
            IO.Tipo = tipo;
            IO.Quant = quant;
            IO.refArmazem = armazem.ID;
            IO.Descricao = descricao;
            IO.PrecoUnitario = precounitario;

            // Insert returns the new row id. A value of 0 means failure, and the movement's own
            // error message is returned.
            var id = IO.Insert();
            if (id == 0)
                return Result.Error(IO.ErrorMsg());

            // This applies only to entries, and only when the stored last-entry date is earlier
            // than now. The product's last-entry price and date are then replaced by this price
            // and the current time, and the row is saved. For example, an entry at 5.20 sets
            // PrecoUltimaEntrada to 5.20. Exits leave the product as it was.
            if (tipo == ProdutoIOTipo.Entrada && produto.DataUltimaEntrada < DateTime.Now)
            {
                produto.PrecoUltimaEntrada = precounitario;
                produto.DataUltimaEntrada = DateTime.Now;
                produto.UpdateRow();
            }

            return Result.NewOk();
        }
        [WebMethod]
        public Result MovimentarStockByID(long produtoID, ProdutoIOTipo tipo, float quant, long idArmazem, string descricao, decimal precounitario)
        {
            CalteviaApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; MovimentarStockByID; " + produtoID + ", " + (int)tipo + ", " + quant + ", " + idArmazem + ", " + descricao + ", " + precounitario);
            // Runs the same movement flow keyed by internal IDs. It never updates the product's
            // last-entry price or date, even for entries.
            var produto = Produto.GetByID(Sige3AppBase.Database,produtoID);
            var armazem = Armazem.GetByID(idArmazem);
            // An unknown warehouse ID returns IDInvalido labelled "Armazém".
            if (armazem == null) return Result.IDInvalido(idArmazem, "Armazém");

            var IO = new ProdutoIO(Sige3AppBase.Database);
            IO.Produto = produto;
            IO.Tipo = tipo;
            IO.Quant = quant;
            IO.refArmazem = armazem.ID;
            IO.Descricao = descricao;
            IO.PrecoUnitario = precounitario;

            var id = IO.Insert();
            if (id == 0)
                return Result.Error(IO.ErrorMsg());

          
            return Result.NewOk();
        }

        [WebMethod]
        public Result MovimentarStockDataByID(long produtoID, ProdutoIOTipo tipo,float quant, long idArmazem, string descricao, decimal precounitario, DateTime data)
        {
            CalteviaApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; MovimentarStockDataByID; " + produtoID + ", " + (int)tipo + ", " + quant + ", " + idArmazem + ", " + descricao + ", " + precounitario + ", " + data);
            var produto = Produto.GetByID(Sige3AppBase.Database, produtoID);
            var armazem = Armazem.GetByID(idArmazem);
            if (armazem == null) return Result.IDInvalido(idArmazem, "Armazém");

            var IO = new ProdutoIO(Sige3AppBase.Database);
            IO.Produto = produto;
            // The movement takes the caller's date rather than a default, so it can be recorded
            // for an earlier day. Like MovimentarStockByID, it leaves the product's last-entry
            // fields alone.
            IO.Data = data;
            IO.Tipo = tipo;
            IO.Quant = quant;
            IO.refArmazem = armazem.ID;
            IO.Descricao = descricao;
            IO.PrecoUnitario = precounitario;

            var id = IO.Insert();
            if (id == 0)
                return Result.Error(IO.ErrorMsg());


            return Result.NewOk();
        }

        #region Periodos / Ementas

        [WebMethod]
        public List<WSPeriodo> GetAllPeriodo()
        {
            return WSPeriodo.GetAllPeriodos();
        }

        [WebMethod]
        public List<WSEmenta> GetEmentasByDatas(DateTime dataInicio, DateTime dataFim)
        {
            CalteviaApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; GetEmentasByDatas; " + dataInicio + ", " + dataFim);
            // Both dates go to GetByDatas unchanged. The order is not checked here, unlike in
            // GetRefeicaoNaoExportada.
            return WSEmenta.GetByDatas(dataInicio, dataFim);
        }

        #endregion

        #region Armazem
        [WebMethod]
        public List<WSArmazem> GetAllArmazem()
        {
            CalteviaApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; GetAllArmazem");
            return WSArmazem.GetAll();
        }
        #endregion

        #region Refeicao
        [WebMethod]
        public List<Result> SetRefeicaoExportada(long userid, List<WSMarcarRefeicao> refeicoes)
        {
            CalteviaApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SetRefeicaoExportada; " + userid + ", " + refeicoes?.ToArray());
            // At this level the list only ever holds failures. When every guard passes, it is
            // replaced by the list the helper returns.
            var resultsErrados = new List<Result>();

            var utlz = Utilizador.GetByID(userid);

            if (utlz == null)
            {
                // The guards run in a fixed order: unknown user, then a null or empty list, then
                // the zero-cost product parameter. The first failure returns a single-item list.
                resultsErrados.Add(Result.Error(RefeicaoVendaResult.UtilizadorNull().GetErrorMsg()));
                return resultsErrados;
            }

            if (refeicoes == null || refeicoes.Count == 0)
            {
                resultsErrados.Add(Result.Error(RefeicaoVendaResult.AgendaInvalida().GetErrorMsg()));
                return resultsErrados;
            }
            else if (CalteviaApplication.SIGE.Gestor.Params.IntegracaoProdutoCustoZero == null)
            {
                // The parameter is checked after the list, so an empty list reports AgendaInvalida
                // even when the parameter is also missing.
                resultsErrados.Add(Result.Error(RefeicaoVendaResult.ParametrosInvalidos().GetErrorMsg()));
                return resultsErrados;
            }

            resultsErrados = WSMarcarRefeicao.SetRefeicaoExportada(utlz, refeicoes);
            return resultsErrados;
        }
        [WebMethod]
        public List<WSMarcarRefeicao> GetRefeicaoNaoExportada(DateTime datai, DateTime dataf)
        {
            CalteviaApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; GetRefeicaoNaoExportada; " + datai + ", " + dataf);
            var refeicoes = new List<WSMarcarRefeicao>();
            // A reversed range and a missing parameter both return null rather than an empty list.
            // Equal start and end dates pass through.
            if (dataf < datai)
                return null;
            else if (CalteviaApplication.SIGE.Gestor.Params.IntegracaoProdutoCustoZero == null)
                return null;

            // The empty list created above is discarded and replaced by the helper's result.
            refeicoes = WSMarcarRefeicao.GetRefeicaoNaoExportada(datai, dataf);

            return refeicoes;
        }

        [WebMethod]
        public List<Result> MarcarRefeicaoCustoZero(long userid, List<WSMarcarRefeicao> refeicoes)
        {
            // Uses the same guard order as SetRefeicaoExportada, then hands the user and the meals
            // to CompraRefeicaoPeriodosSemCusto.
            CalteviaApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; MarcarRefeicaoCustoZero; " + userid + ", " + refeicoes?.ToArray());
            var resultsErrados = new List<Result>();

            var utlz = Utilizador.GetByID(userid);

            if (utlz == null)
            {
                resultsErrados.Add(Result.Error(RefeicaoVendaResult.UtilizadorNull().GetErrorMsg()));
                return resultsErrados;
            }

            if (refeicoes == null || refeicoes.Count == 0)
            {
                resultsErrados.Add(Result.Error(RefeicaoVendaResult.AgendaInvalida().GetErrorMsg()));
                return resultsErrados;
            }

            else if (CalteviaApplication.SIGE.Gestor.Params.IntegracaoProdutoCustoZero == null)
            {
                resultsErrados.Add(Result.Error(RefeicaoVendaResult.ParametrosInvalidos().GetErrorMsg()));
                return resultsErrados;
            }
            // The helper's list replaces the empty one, so the reply holds whatever per-meal
            // results it returns.
            resultsErrados = WSMarcarRefeicao.CompraRefeicaoPeriodosSemCusto(utlz, refeicoes);

            return resultsErrados;
        }
        #endregion

        #region UtilizadorZona
        [WebMethod]
        public List<Result> SalvarUtilizadorZona(List<WSUtilizadorZona> zonas)
        {
            // The whole zone list is serialised into the log before saving, and a null list is
            // logged as "null". SalvarLista returns the list of results.
            CalteviaApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SalvarUtilizadorZona; " + Newtonsoft.Json.JsonConvert.SerializeObject(zonas));
            return WSUtilizadorZona.SalvarLista(zonas);
        }

        #endregion    

        [WebMethod]
        public List<Result> CancelarRefeicaoCustoZero(long userid, List<WSCancelarRefeicao> refeicoes)
        {
            // Mirrors MarcarRefeicaoCustoZero's checks, but takes WSCancelarRefeicao items and
            // cancels them instead of booking.
            CalteviaApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; CancelarRefeicaoCustoZero; " + userid + ", " + refeicoes?.ToArray());
            var resultsErrados = new List<Result>();

            var utlz = Utilizador.GetByID(userid);

            if (utlz == null)
            {
                resultsErrados.Add(Result.Error(RefeicaoVendaResult.UtilizadorNull().GetErrorMsg()));
                return resultsErrados;
            }

            if (refeicoes == null || refeicoes.Count == 0)
            {
                resultsErrados.Add(Result.Error(RefeicaoVendaResult.AgendaInvalida().GetErrorMsg()));
                return resultsErrados;
            }

           
            else if (CalteviaApplication.SIGE.Gestor.Params.IntegracaoProdutoCustoZero == null)
            {
                resultsErrados.Add(Result.Error(RefeicaoVendaResult.ParametrosInvalidos().GetErrorMsg()));
                return resultsErrados;
            }
            // The result list from CancelarRefeicaoPeriodos is returned unchanged.
            resultsErrados = WSCancelarRefeicao.CancelarRefeicaoPeriodos(utlz, refeicoes);

            return resultsErrados;
        }
    }
}
