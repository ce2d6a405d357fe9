/*
 * Defines the web-service shapes of user groups, products, stock movements, documents, meals and
 * zone permissions, most as WSEntity subclasses over a business entity, along with the static
 * methods that read or write them. Reads go through each entity's SelectList filters or through
 * raw SQL on Sige3AppBase.Database, whose @p0, @p1 and later placeholders take the arguments by
 * position. The batch writers for meals and zone permissions handle each item on its own, keep
 * going after a failure and return only the errors, so an empty list means every item was saved.
 * Cancelling a meal sets deleted instead of removing the row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using QuabeLor;
using QuabeLor.Applications;
using QuabeLor.Business.Acessos;
using QuabeLor.Business.Armazems;
using QuabeLor.Business.Documentos;
using QuabeLor.Business.Produtos;
using QuabeLor.Business.Refeicoes;
using QuabeLor.Business.RegimeEnsinos;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Business.Utilizadores.Grupos;
using QuabeLor.Business.Zonas;
using QuabeLor.Sige3.Business;
using SIGEWebService;

namespace SIGE3WebService.DataClasses
{
    public class WSUtilizadorGrupo : WSEntity<WSUtilizadorGrupo, UtilizadorGrupo>
    {
        public string Nome { get; set; }
        public string Descricao { get; set; }
        public string ExternalID { get; set; }

        /// <summary>
        /// Lets callers write a cast from UtilizadorGrupo; the conversion is just From.
        /// </summary>
        public static explicit operator WSUtilizadorGrupo(UtilizadorGrupo g)
        {
            return From(g);
        }
    }

    public class WSProduto : WSEntity<WSProduto, Produto>
    {
        public string Codigo { get; set; }
        public string Descricao { get; set; }
        public decimal PrecoBase { get; set; }
        public long refFamilia { get; set; }
        public string ExternalID { get; set; }

        public static explicit operator WSProduto(Produto p)
        {
            return From(p);
        }

        public static List<WSProduto> GetWithExternalID()
        {
            // COALESCE treats a NULL and an empty ExternalID alike, so this method and
            // GetWithoutExternalID split the non-deleted products between them with no overlap.
            return FromList(Produto.SelectList("deleted = 0 AND COALESCE(ExternalID, '') <> ''"));
        }

        public static List<WSProduto> GetWithoutExternalID()
        {
            return FromList(Produto.SelectList("deleted = 0 AND COALESCE(ExternalID, '') = ''"));
        }
    }

    /// <summary>A user's process number at an establishment.</summary>
    public class WSProcessoEstablecimento
    {
        public long Processo { get; set; }
        public long EstablecimentoID { get; set; }
    }

    public class WSProdutoGrupo : WSEntity<WSProdutoGrupo, ProdutoGrupo>
    {
        public string Nome { get; set; }
        public string ExternalID { get; set; }
    }

    public class WSSectorIRS : WSEntity<WSSectorIRS, SectorIRS>
    {
        public string Codigo { get; set; }
        public string Nome { get; set; }
    }

    /// <summary>A stock movement of a product.</summary>
    public class WSProdutoIO : WSEntity<WSProdutoIO, QuabeLor.Business.Produtos.IOs.ProdutoIO>
    {
        public long refProduto { get; set; }
        public long refArmazem { get; set; }
        public QuabeLor.Business.Produtos.IOs.ProdutoIOTipo Tipo { get; set; }
        public float Quant { get; set; }
        public string Descricao { get; set; }
        public decimal PrecoUnitario { get; set; }
        public DateTime Data { get; set; }

        private static List<WSProdutoIO> Select(string produtos, long id, DateTime dataInicio, DateTime dataFim)
        {
            return FromList(QuabeLor.Business.Produtos.IOs.ProdutoIO.SelectList(
                "deleted = 0 AND Data BETWEEN @p1 AND @p2 AND refProduto IN (SELECT ID FROM tblProduto WHERE " + produtos + " = @p0)", id, dataInicio, dataFim));
        }

        public static List<WSProdutoIO> GetByFamiliaDatas(WSFamilia familia, DateTime dataInicio, DateTime dataFim)
        {
            return Select("refFamilia", familia.ID, dataInicio, dataFim);
        }

        /// <summary>
        /// Movements of Tipo 1 subtract their quantity and every other Tipo adds it, up to and
        /// including the date. The string ends with a condition so that a store filter can be
        /// appended. Example: an entry of 10, an exit of 3 of Tipo 1 and a movement of 2 of another
        /// Tipo give 9.
        /// </summary>
        private const string Saldo = "SELECT COALESCE(SUM(CASE WHEN Tipo = 1 THEN -Quant ELSE Quant END), 0) FROM tblProdutoIO WHERE deleted = 0 AND refProduto = @p0 AND Data <= @p1";

        /// <summary>The product's stock at the date: entries less exits, plus the inventory adjustments.</summary>
        public static double GetStock(WSProduto produto, DateTime data)
        {
            return System.Convert.ToDouble(Sige3AppBase.Database.ExecuteScalar(Saldo, produto.ID, data));
        }

        public static double GetStock(WSProduto produto, long armazemID, DateTime data)
        {
            // The store ID is the third argument because the appended filter uses @p2.
            return System.Convert.ToDouble(Sige3AppBase.Database.ExecuteScalar(Saldo + " AND refArmazem = @p2", produto.ID, data, armazemID));
        }

        /// <summary>Brings the product's stock in the store to the value at the date, by an inventory movement of the difference.</summary>
        public static bool SetStock(long produtoID, long armazemID, string descricao, double valor, DateTime data)
        {
            // Quant is the difference between the wanted stock and the store's stock at that date,
            // so it can be negative. Example: a stock of 8 with valor 10 gives 2, and with valor 5
            // gives -3. The double is narrowed to float.
            var io = new QuabeLor.Business.Produtos.IOs.ProdutoIO(Sige3AppBase.Database)
            {
                refProduto = produtoID, refArmazem = armazemID, Descricao = descricao, Data = data,
                Tipo = QuabeLor.Business.Produtos.IOs.ProdutoIOTipo.Inventario,
                Quant = (float)(valor - GetStock(new WSProduto { ID = produtoID }, armazemID, data))
            };
            // The && runs Insert only when the product exists; otherwise the method returns false
            // and writes nothing.
            return Produto.GetByID(produtoID) != null && io.Insert() > 0;
        }

        public static bool SetStockDataArmazem(long produtoID, long armazemID, string descricao, double valor, DateTime data)
        {
            return SetStock(produtoID, armazemID, descricao, valor, data);
        }

        public static List<WSProdutoIO> GetByGrupoDatas(WSProdutoGrupo grupo, DateTime dataInicio, DateTime dataFim)
        {
            return Select("refProdutoGrupo", grupo.ID, dataInicio, dataFim);
        }

        public static List<WSProdutoIO> GetByProdutoDatas(WSProduto produto, DateTime dataInicio, DateTime dataFim)
        {
            return Select("ID", produto.ID, dataInicio, dataFim);
        }

        public static List<WSProdutoIO> GetBySectorDatas(WSSectorIRS sector, DateTime dataInicio, DateTime dataFim)
        {
            return Select("refSectorIRS", sector.ID, dataInicio, dataFim);
        }
    }

    /// <summary>How many rows of a table outside systems know (with an external id) and how many they do not.</summary>
    public class WSTotaisExternalID
    {
        public string Tabela { get; set; }
        public long Total { get; set; }
        public long ComExternalID { get; set; }
        public long SemExternalID { get; set; }

        private static List<WSTotaisExternalID> Totais(string tabela, string where = "deleted = 0", params object[] args)
        {
            var r = Sige3AppBase.Database.Select("SELECT COUNT(*), COUNT(NULLIF(ExternalID, '')) FROM " + tabela + " WHERE " + where, args).Rows[0];
            var total = Convert.ToInt64(r[0]);
            var com = Convert.ToInt64(r[1]);
            return new List<WSTotaisExternalID> { new WSTotaisExternalID { Tabela = tabela, Total = total, ComExternalID = com, SemExternalID = total - com } };
        }

        public static List<WSTotaisExternalID> GetTotaisAno() { return Totais("tblAno"); }
        public static List<WSTotaisExternalID> GetTotaisCiclo() { return Totais("tblTurmaCiclo"); }
        public static List<WSTotaisExternalID> GetTotaisGrupo() { return Totais("tblUtilizadorGrupo"); }
        public static List<WSTotaisExternalID> GetTotaisHorario() { return Totais("tblHorario"); }
        public static List<WSTotaisExternalID> GetTotaisTurma() { return Totais("tblTurma"); }
        public static List<WSTotaisExternalID> GetTotaisUtilizador() { return Totais("tblUtilizador"); }

        /// <summary>The users of a group.</summary>
        public static List<WSTotaisExternalID> GetTotaisUtilizadorByGrupo(long grupoid)
        {
            // Narrows the default filter to the users linked to the group in tblUtilizadorGrupos,
            // with the group ID bound as @p0.
            return Totais("tblUtilizador", "deleted = 0 AND ID IN (SELECT refUtilizador FROM tblUtilizadorGrupos WHERE refGrupo = @p0)", grupoid);
        }
    }

    /// <summary>A student's marks and absences in a subject over the three terms.</summary>
    public class WSNotasDisciplinas
    {
        public SIGEWebService.DataClasses.WSDisciplina Disciplina { get; set; }
        public double NotaPrimeiroPeriodo { get; set; }
        public double NotaSegundoPeriodo { get; set; }
        public double NotaTerceiroPeriodo { get; set; }
        public int FIPrimeiroPeriodo { get; set; }
        public int FISegundoPeriodo { get; set; }
        public int FITerceiroPeriodo { get; set; }
        public int FJPrimeiroPeriodo { get; set; }
        public int FJSegundoPeriodo { get; set; }
        public int FJTerceiroPeriodo { get; set; }
    }

    public class WSEstablecimento : WSEntity<WSEstablecimento, QuabeLor.Business.Entidades.Establecimento>
    {
        public string Nome { get; set; }
        public int IDMISI { get; set; }
    }

    public class WSRegimeEnsino : WSEntity<WSRegimeEnsino, RegimeEnsino>
    {
        public string Nome { get; set; }
    }

    public class WSFamilia : WSEntity<WSFamilia, QuabeLor.Business.Familias.Familia>
    {
        public string Codigo { get; set; }
        public string Nome { get; set; }
        public string ExternalID { get; set; }
    }

    public class WSArmazem : WSEntity<WSArmazem, Armazem>
    {
        public string Nome { get; set; }
        public string ExternalID { get; set; }
    }

    public class WSPeriodo : WSEntity<WSPeriodo, Periodo>
    {
        public string Nome { get; set; }
        public DateTime HoraInicio { get; set; }
        public DateTime HoraFim { get; set; }
        public string ExternalID { get; set; }

        public static List<WSPeriodo> GetAllPeriodos()
        {
            return GetAll();
        }
    }

    public class WSEmenta : WSEntity<WSEmenta, Ementa>
    {
        public DateTime Data { get; set; }
        public long refPeriodo { get; set; }
        public long refRefeitorio { get; set; }
        public string Sopa { get; set; }
        public string Prato { get; set; }
        public string Sobremesa { get; set; }

        public static List<WSEmenta> GetByDatas(DateTime dataInicio, DateTime dataFim)
        {
            // Both bounds lose their time of day before binding, so Data is compared with two
            // midnights.
            return FromList(Ementa.SelectList("deleted = 0 AND Data BETWEEN @p0 AND @p1", dataInicio.Date, dataFim.Date));
        }
    }

    /// <summary>A user's access to the school in a period.</summary>
    public class WSUtilizadorAcesso : WSEntity<WSUtilizadorAcesso, Acesso>
    {
        public long refUtilizador { get; set; }
        public long refSala { get; set; }
        public long refPosto { get; set; }
        public DateTime Data { get; set; }
        public bool Entrada { get; set; }

        public static List<WSUtilizadorAcesso> GetByExternalIDEntreDatas(Utilizador u, DateTime inicio, DateTime fim)
        {
            // A null user gives an empty list instead of failing on u.ID. Otherwise the period
            // bounds are both included.
            if (u == null) return new List<WSUtilizadorAcesso>();
            return FromList(Acesso.SelectList("deleted = 0 AND refUtilizador = @p0 AND Data BETWEEN @p1 AND @p2", u.ID, inicio, fim));
        }
    }

    /// <summary>A user's name and numbers only.</summary>
    public class WSSimpleUser : WSEntity<WSSimpleUser, Utilizador>
    {
        public string Nome { get; set; }
        public long Processo { get; set; }
        public UtilizadorTipos Tipo { get; set; }
        public string ExternalID { get; set; }
    }

    public class WSDocumento : WSEntity<WSDocumento, Documento>
    {
        public DocumentoTipos Tipo { get; set; }
        public string Serie { get; set; }
        public long Num { get; set; }
        public DateTime Data { get; set; }
        public long refUtilizador { get; set; }
        public long refPosto { get; set; }
        public decimal Total { get; set; }
        public bool Subsidiado { get; set; }
        public string Descricao { get; set; }

        public long refTerceiro { get; set; }

        /// <summary>The documents of the period not sent yet, of the user and third party given (0 for any).</summary>
        public static List<WSDocumento> GetAllNotExported(DateTime dataInicio, DateTime dataFim, long utilizadorID, long terceiroID)
        {
            // A zero ID makes its condition true, so 0 means any. Example: utilizadorID 0 and
            // terceiroID 7 give every user's unsent documents for third party 7 in the period.
            // DataEnvio IS NULL keeps only the documents that have no send date yet.
            return FromList(Documento.SelectList("deleted = 0 AND DataEnvio IS NULL AND Data BETWEEN @p0 AND @p1 AND (@p2 = 0 OR refUtilizador = @p2) AND (@p3 = 0 OR refTerceiro = @p3)",
                dataInicio, dataFim, utilizadorID, terceiroID));
        }

        public static List<WSDocumento> GetSubsidiadosByDatas(DateTime inicio, DateTime fim)
        {
            return FromList(Documento.SelectList("deleted = 0 AND Subsidiado AND Data BETWEEN @p0 AND @p1", inicio, fim));
        }

        public static List<WSDocumento> GetDocumentosVendasByDatas(DateTime inicio, DateTime fim)
        {
            // Documents of Tipo 0 and Tipo 2 are both treated as sales.
            return FromList(Documento.SelectList("deleted = 0 AND Tipo IN (0, 2) AND Data BETWEEN @p0 AND @p1", inicio, fim));
        }
    }

    /// <summary>A meal of a user on a day and period, booked at no cost and exported to the outside system.</summary>
    public class WSMarcarRefeicao : WSEntity<WSMarcarRefeicao, Refeicao>
    {
        public long refUtilizador { get; set; }
        public DateTime Data { get; set; }
        public long refPeriodo { get; set; }
        public bool Exportada { get; set; }

        /// <summary>Books each meal with the zero-cost product; the errors of those that could not be booked.</summary>
        public static List<Result> CompraRefeicaoPeriodosSemCusto(Utilizador utilizador, List<WSMarcarRefeicao> refeicoes)
        {
            // Each meal is checked and inserted on its own, and a failure adds an error and moves
            // on, so the returned list is empty when every meal was booked.
            var erros = new List<Result>();
            // The zero-cost product is read once, and its ID goes on every meal booked.
            var produto = CalteviaApplication.SIGE.Gestor.Params.IntegracaoProdutoCustoZero;
            foreach (var r in refeicoes)
            {
                // A meal whose period does not exist, or that the user already has on that date
                // and period, is reported and not inserted.
                if (Periodo.GetByID(r.refPeriodo) == null) { erros.Add(Result.Error("Período inválido: " + r.refPeriodo)); continue; }
                if (Refeicao.Get(utilizador.ID, r.Data, r.refPeriodo) != null) { erros.Add(Result.Error("Refeição já marcada: " + r.Data.ToString("yyyy-MM-dd") + " " + r.refPeriodo)); continue; }
                // Only the date part of Data is stored, and Valor is 0.
                var refeicao = new Refeicao(Sige3AppBase.Database) { refUtilizador = utilizador.ID, Data = r.Data.Date, refPeriodo = r.refPeriodo, refProduto = produto.ID, Valor = 0 };
                // Insert returning 0 counts as a failure, and the entity's message becomes the
                // error.
                if (refeicao.Insert() == 0) erros.Add(Result.Error(refeicao.ErrorMsg()));
            }
            return erros;
        }

        /// <summary>Marks the user's meals as exported; the errors of those not found.</summary>
        public static List<Result> SetRefeicaoExportada(Utilizador utilizador, List<WSMarcarRefeicao> refeicoes)
        {
            var erros = new List<Result>();
            foreach (var r in refeicoes)
            {
                // The meal is looked up by user, date and period. A missing one is reported, and
                // the rest are still updated.
                var refeicao = Refeicao.Get(utilizador.ID, r.Data, r.refPeriodo);
                if (refeicao == null) { erros.Add(Result.Error("Refeição não existe: " + r.Data.ToString("yyyy-MM-dd") + " " + r.refPeriodo)); continue; }
                refeicao.Exportada = true;
                if (!refeicao.Update()) erros.Add(Result.Error(refeicao.ErrorMsg()));
            }
            return erros;
        }

        public static List<WSMarcarRefeicao> GetRefeicaoNaoExportada(DateTime datai, DateTime dataf)
        {
            // Returns the non-deleted meals whose Exportada is false, with both bounds cut to
            // their date.
            return FromList(Refeicao.SelectList("deleted = 0 AND NOT Exportada AND Data BETWEEN @p0 AND @p1", datai.Date, dataf.Date));
        }
    }

    public class WSCancelarRefeicao
    {
        public DateTime Data { get; set; }
        public long refPeriodo { get; set; }

        /// <summary>Cancels each of the user's meals; the errors of those not found.</summary>
        public static List<Result> CancelarRefeicaoPeriodos(Utilizador utilizador, List<WSCancelarRefeicao> refeicoes)
        {
            var erros = new List<Result>();
            foreach (var r in refeicoes)
            {
                // A meal that is not found is reported, and the rest are still cancelled.
                var refeicao = Refeicao.Get(utilizador.ID, r.Data, r.refPeriodo);
                if (refeicao == null) { erros.Add(Result.Error("Refeição não existe: " + r.Data.ToString("yyyy-MM-dd") + " " + r.refPeriodo)); continue; }
                // Cancelling only sets deleted, so the row stays in the table.
                refeicao.deleted = QuabeLor.Data.Deleteds.Deleted;
                if (!refeicao.Update()) erros.Add(Result.Error(refeicao.ErrorMsg()));
            }
            return erros;
        }
    }

    /// <summary>Whether a user may go into a zone.</summary>
    public class WSUtilizadorZona
    {
        public string UtilizadorExternalID { get; set; }
        public string ZonaExternalID { get; set; }
        public bool Permitido { get; set; }

        /// <summary>
        /// Saves each user-and-zone permission named by external IDs and returns only the errors.
        /// </summary>
        public static List<Result> SalvarLista(List<WSUtilizadorZona> zonas)
        {
            var erros = new List<Result>();
            foreach (var z in zonas)
            {
                // Both external IDs are resolved before the checks. When both are missing, only
                // the user's error is reported, because the first check continues the loop.
                var u = Utilizador.GetByExternalID(z.UtilizadorExternalID);
                var zona = Zona.GetByExternalID(z.ZonaExternalID);
                if (u == null) { erros.Add(Result.Error("Não existe utilizador com o external ID:" + z.UtilizadorExternalID)); continue; }
                if (zona == null) { erros.Add(Result.Error("Não existe zona com o external ID:" + z.ZonaExternalID)); continue; }
                // Reuses the non-deleted link for that user and zone when there is one, so a
                // repeated pair updates Permitido instead of adding a row; otherwise a new link is
                // built.
                var uz = UtilizadorZona.GetWhere("deleted = 0 AND refUtilizador = @p0 AND refZona = @p1", u.ID, zona.ID)
                    ?? new UtilizadorZona(Sige3AppBase.Database) { refUtilizador = u.ID, refZona = zona.ID };
                uz.Permitido = z.Permitido;
                // UpdateOrInsert saves either case. A failure adds the entity's message, and the
                // loop goes on.
                if (!uz.UpdateOrInsert()) erros.Add(Result.Error(uz.ErrorMsg()));
            }
            return erros;
        }
    }
}
