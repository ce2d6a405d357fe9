/*
 * Exposes SOAP operations that create or update master-data entities (families, cost centres,
 * payment modes, payment terms and articles) from incoming records. Each record type derives from
 * WSPClass, which looks up an existing row by code, creates a new instance when none matches,
 * copies the incoming fields with ToSige and then inserts or updates. Web methods route every save
 * through Execute, which logs start and end and rethrows failures after logging them. The
 * application is started once per process by the first service instance, before any save reaches
 * the database.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using BusinessLayer;
using NLog;
using SIGEWebService;
using SIGEToPrimavera;
using SIGEToPrimavera.DataClasses;

namespace WSPrimavera
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class WSPrimavera : System.Web.Services.WebService
    {
        Logger Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Shared by all service instances; Started and StartLock ensure that only the first
        /// constructed instance creates and runs it.
        /// </summary>
        private static QuabeLor.Applications.SIGE3.SIGE3WebServiceApp App;
        private static bool Started;
        private static readonly object StartLock = new object();

        /// <summary>
        /// ASMX creates a new instance for each request, so the lock makes concurrent first
        /// requests wait while one of them starts the application; Started is set before Run, so
        /// the start is never attempted twice.
        /// </summary>
        public WSPrimavera()
        { 
            lock (StartLock)
            {
                if (!Started)
                {
                    Started = true;
                    App = new QuabeLor.Applications.SIGE3.SIGE3WebServiceApp();
                    QuabeLor.Applications.MioApplicationBase.Run(App);
                }
            }
        }

        /// <summary>
        /// Delegates to the record's own Save, so validation and the insert-or-update logic live in
        /// WSPFamilia.
        /// </summary>
        [WebMethod]
        public QuabeLor.Result SaveFamilia(WSPFamilia familia)
        {
            return Execute(familia.Save, "SaveFamilia");
        }

        [WebMethod]
        public QuabeLor.Result SaveCentroCusto(WSPCentrosCusto centroCusto)
        {
            return Execute(centroCusto.Save,"SaveCentroCusto");
        }

        [WebMethod]
        public QuabeLor.Result SaveModoPagamento(WSPModosPagamento modoPagamento)
        {
            return Execute(modoPagamento.Save, "SaveModoPagamento");
        }

        [WebMethod]
        public QuabeLor.Result SaveCondicaoPagamento(WSPCondicoesPagamento condPagamento)
        {
            return Execute(condPagamento.Save, "SaveCondicaoPagamento");
        }

        [WebMethod]
        public QuabeLor.Result SaveArtigo(WSPArtigo artigo)
        {
            return Execute(artigo.Save,"SaveArtigo");
        }

        /// <summary>
        /// Runs a small database query through Execute so that a failing query surfaces as an
        /// exception; the returned Result is ignored, and the reply is OK whenever nothing throws.
        /// </summary>
        [WebMethod]
        public String Ping()
        {
            Execute(teste, "Teste");
            return "OK";
        }

        /// <summary>
        /// Queries IVA entries by a fixed code and takes the first; it returns success unless the
        /// query throws.
        /// </summary>
        public QuabeLor.Result teste()
        {
            var il = new QuabeLor.Business.Taxes.IVA.IvaList(QuabeLor.Sige3.Business.Sige3AppBase.Database);
            il.SelectByCodigo("00");
            var iva = il.FirstOrDefault();

            return QuabeLor.Result.NewOk();
        }

        /// <summary>
        /// Wraps one save: it logs the name, invokes the delegate and logs the returned message. On
        /// an exception it logs it and rethrows with the original stack, so SOAP callers get a
        /// fault rather than an error Result.
        /// </summary>
        private QuabeLor.Result Execute(QuabeLor.Func<QuabeLor.Result> m, string name)
        {
            try
            {
                QuabeLor.Applications.MioApplicationBase.Log("Execute Start:" + name);
                QuabeLor.Result r = m.Invoke();
                QuabeLor.Applications.MioApplicationBase.Log("Execute End:" + r.Message);
                return r;
            }
            catch (Exception ex)
            {
                QuabeLor.Applications.MioApplicationBase.Log(ex);
                throw;
            }
        }
    }

    #region WSPCentrosCusto

    public class WSPCentrosCusto : WSPClass<QuabeLor.Business.CentroCustos.CentroCusto>
    {
        public int Escola { get; set; }
        public string Centro { get; set; }
        public string Descricao { get; set; }
        public string TipoConta { get; set; }
        public bool Inactivo { get; set; }

        /// <summary>
        /// Copies only Descricao, Centro and Inactivo into the cost centre; Centro is also the code
        /// used for the lookup.
        /// </summary>
        public override void ToSige(QuabeLor.Business.CentroCustos.CentroCusto i)
        {
            i.Descricao = Descricao;
            i.Codigo = Centro;
            // Inactivo maps to the entity's deleted flag, so deactivating a cost centre marks it
            // Deleted instead of removing the row.
            i.deleted = Inactivo ? QuabeLor.Data.Deleteds.Deleted : QuabeLor.Data.Deleteds.NotDeleted;
        }

        public override QuabeLor.Business.CentroCustos.CentroCusto GetFromSIGE()
        {
            var lst = new QuabeLor.Business.CentroCustos.CentroCustoList(QuabeLor.Sige3.Business.Sige3AppBase.Database);
            lst.SelectByCodigo(Centro);
            return lst.FirstOrDefault();
        }
    }
    #endregion
    #region WSPClass

    /// <summary>
    /// Base class for incoming records: subclasses supply the lookup by code and the field copy,
    /// and Save combines them. T must be a class so the new instance can be cast with as.
    /// </summary>
    public abstract class WSPClass<T> where T:class,QuabeLor.Data.IDBEntityBase
    {
        public bool IsNew { get; set; }

        public abstract void ToSige(T i);

        public abstract T GetFromSIGE();

        /// <summary>
        /// Resets IsNew, then fetches the existing entity. When none matches, the database creates
        /// a fresh instance and IsNew records that an insert is needed. ToSige runs on either
        /// instance before the Result helpers insert or update it.
        /// </summary>
        public virtual QuabeLor.Result Save()
        {
            IsNew = false;
            T item = GetFromSIGE();
            if(item == null)
            {
                IsNew = true;
                item = QuabeLor.Sige3.Business.Sige3AppBase.Database.CreateInstance(typeof(T)) as T;
            }
            ToSige(item);
            if (IsNew) return QuabeLor.Result.DoInsert(item);
            return QuabeLor.Result.DoUpdate(item);
        }

    }

    #endregion

    #region WSPCondicoesPagamento
    public class WSPCondicoesPagamento :WSPClass<QuabeLor.Business.Terceiros.CondicoesPagamentos.CondicaoPagamento>
    {
        public string CondPag { get; set; }
        public string Descricao { get; set; }
        public int Dias { get; set; }

        /// <summary>
        /// Copies code, name and day count into the payment term, which GetFromSIGE looks up by
        /// CondPag.
        /// </summary>
        public override void ToSige(QuabeLor.Business.Terceiros.CondicoesPagamentos.CondicaoPagamento i)
        {
            i.Codigo = CondPag;
            i.Nome = Descricao;
            i.Dias= Dias;
        }

        public override QuabeLor.Business.Terceiros.CondicoesPagamentos.CondicaoPagamento GetFromSIGE()
        {
            var lst = new QuabeLor.Business.Terceiros.CondicoesPagamentos.CondicaoPagamentoList(QuabeLor.Sige3.Business.Sige3AppBase.Database);
            lst.SelectByCodigo(CondPag);
            return lst.FirstOrDefault();
        }
    }
    #endregion

    #region WSPFamilia
    public class WSPFamilia : WSPClass<QuabeLor.Business.Familias.Familia>
    {
        public string Familia { get; set; }
        public string Descricao { get; set; }
        public bool ExportaArtigos { get; set; }

        public override void ToSige(QuabeLor.Business.Familias.Familia i)
        {
            i.Codigo = Familia;
            i.Nome = Descricao;
        }

        public override QuabeLor.Business.Familias.Familia GetFromSIGE()
        {
            return QuabeLor.Business.Familias.FamiliaList.GetByCodigo(Familia);
        }

        /// <summary>
        /// Rejects a null or empty code or description before touching the database, then follows
        /// the same find-or-create path as the base but saves through the entity's InsertWeb or
        /// UpdateWeb.
        /// </summary>
        public override QuabeLor.Result Save()
        {
            if (Familia == null || Familia == String.Empty) return QuabeLor.Result.Error("Família não pode ser NULL");
            if (Descricao == null || Descricao == String.Empty) return QuabeLor.Result.Error("Descrição não pode ser NULL");

            bool IsNew = false;
            var item = GetFromSIGE();
            if(item == null)
            {
                IsNew = true;
                item = QuabeLor.Sige3.Business.Sige3AppBase.Database.CreateInstance(typeof(QuabeLor.Business.Familias.Familia)) as QuabeLor.Business.Familias.Familia;
            }
            ToSige(item);
            if (IsNew) return item.InsertWeb();
            return item.UpdateWeb();
        }
    }
    #endregion

    #region WSPModosPagamento
    public class WSPModosPagamento : WSPClass<QuabeLor.Business.Documentos.ModoPagamento>
    {
        public string Movim { get; set; }
        public string Descricao { get; set; }
        public bool Numerario { get; set; }
        public bool Cheque { get; set; }
        public bool CartaoCredito { get; set; }
        public bool Vale { get; set; }
        public bool Outro { get; set; }

        /// <summary>
        /// Sets the mode type from the first true flag, checked in the order Numerario, Cheque,
        /// CartaoCredito, Vale, Outro; if no flag is set, TipoEnum keeps whatever the entity
        /// already had.
        /// </summary>
        public override void ToSige(QuabeLor.Business.Documentos.ModoPagamento i)
        {
            i.Codigo = Movim;
            i.Nome = Descricao;
            if (Numerario) i.TipoEnum = QuabeLor.Types.Enums.ModoPagamentoTipos.Dinheiro;
            else if (Cheque) i.TipoEnum = QuabeLor.Types.Enums.ModoPagamentoTipos.Cheque;
            else if (CartaoCredito) i.TipoEnum = QuabeLor.Types.Enums.ModoPagamentoTipos.CartaoCredito;
            else if (Vale) i.TipoEnum = QuabeLor.Types.Enums.ModoPagamentoTipos.CartaoOferta;
            else if (Outro) i.TipoEnum = QuabeLor.Types.Enums.ModoPagamentoTipos.CartaoOferta;
        }

        public override QuabeLor.Business.Documentos.ModoPagamento GetFromSIGE()
        {
            var lst = new QuabeLor.Business.Documentos.Tipos.ModoPagamentoList(QuabeLor.Sige3.Business.Sige3AppBase.Database);
            lst.SelectByCodigo(Movim);
            return lst.FirstOrDefault();
        }

        /// <summary>
        /// Requires exactly one payment flag. With Numerario and Cheque both true, ct is 2 and the
        /// reply is the error ending in "2 modos"; with none set, ct is 0. Only a count of 1
        /// reaches the base find-or-create save.
        /// </summary>
        public override QuabeLor.Result Save()
        {
            int ct = 0;
            if (Numerario) ct++;
            if (Cheque) ct++;
            if (CartaoCredito) ct++;
            if (Outro) ct++;
            if (Vale) ct++;

            if (ct != 1) return QuabeLor.Result.Error("Modo de Pagamento Inválido: " + ct + " modos");
            
            return base.Save();
        }
    }
    #endregion

    #region WSPArtigo

    public class WSPArtigo : WSPClass<QuabeLor.Business.Produtos.Produto>
    {
        public string Artigo { get; set; }
        public string Descricao { get; set; }
        public string CodBarras { get; set; }
        public string UnidadeBase { get; set; }
        public string IVA { get; set; }
        public string Familia { get; set; }
        public float PVP1 { get; set; }
        public long PerfilFinanceiro { get; set; }
        public QuabeLor.Business.Produtos.ProdutoTipos TipoArtigo { get; set; }


        /// <summary>
        /// Reads tmpIva and tmpFamilia, which Save resolves first, so calling ToSige outside Save
        /// assigns whatever those fields last held. Every saved article is set active, and PVP1 is
        /// converted from float to decimal.
        /// </summary>
        public override void ToSige(QuabeLor.Business.Produtos.Produto i)
        {
            i.Codigo = Artigo;
            i.Descricao = Descricao;
            i.EAN = CodBarras;
            i.Unidade = UnidadeBase;
            i.Iva = tmpIva;
            i.Familia =tmpFamilia;
            i.PrecoBase = (Decimal)PVP1;
            i.refProdutoPlanoProfile = PerfilFinanceiro;
            i.Tipo = TipoArtigo;
            i.Activo = true;
        }

        public override QuabeLor.Business.Produtos.Produto GetFromSIGE()
        {
            var lst = new QuabeLor.Business.Produtos.ProdutoList(QuabeLor.Sige3.Business.Sige3AppBase.Database);
            lst.SelectByCodigo(Artigo);
            return lst.FirstOrDefault();
        }

        /// <summary>
        /// Lookup results from the current Save, kept in fields so that the base Save's call to
        /// ToSige can use them.
        /// </summary>
        private QuabeLor.Business.Taxes.IVA.Iva tmpIva;
        private QuabeLor.Business.Familias.Familia tmpFamilia;

        /// <summary>
        /// Resolves the IVA and family codes before saving. If both fail, one combined error names
        /// both codes; otherwise the first missing one is reported. The base save runs only when
        /// both resolve.
        /// </summary>
        public override QuabeLor.Result Save()
        {
            var ivList = new QuabeLor.Business.Taxes.IVA.IvaList(QuabeLor.Sige3.Business.Sige3AppBase.Database);
            ivList.SelectByCodigo(IVA);
            tmpIva = ivList.FirstOrDefault();

            var lst = new QuabeLor.Business.Familias.FamiliaList(QuabeLor.Sige3.Business.Sige3AppBase.Database);
            lst.SelectRowByCodigo(Familia);
            tmpFamilia = lst.FirstOrDefault();

            if (tmpIva == null && tmpFamilia == null) return QuabeLor.Result.Error("Código de IVA e Família Inválido: " + IVA +" / " + Familia);
            if (tmpIva == null) return QuabeLor.Result.Error("Código de IVA Inválido: " + IVA);
            if (tmpFamilia == null) return QuabeLor.Result.Error("Código de Família Inválido: " + Familia);
            return base.Save();
        }

    }
    #endregion
}
