/*
 * Holds the product catalogue and the reference tables it points to: groups, tax sectors, VAT
 * rates, cost centres and payment terms. Produto keeps foreign keys as ids and resolves them
 * through properties that query the database on every read. The list classes load rows by code or
 * external id. Only the cost-centre lookup also matches deleted rows.
 */
using System;
using QuabeLor.Business.Images;
using QuabeLor.Data;
using QuabeLor.Data.Sige3;

namespace QuabeLor.Business.Produtos
{
    public enum ProdutoTipos
    {
        Artigo = 0,
        Servico = 1
    }

    /// <summary>A product of the shop, canteen or stock: tblProduto.</summary>
    public class Produto : DBEntityExternal<Produto>
    {
        public Produto(Sige3Database db) : base(db) { }

        public string Codigo { get; set; }
        public string Descricao { get; set; }
        public decimal PrecoBase { get; set; }
        public long refFamilia { get; set; }
        public long refProdutoGrupo { get; set; }
        public long refSectorIRS { get; set; }
        public long refImagem { get; set; }
        public decimal PrecoUltimaEntrada { get; set; }
        public string EAN { get; set; }
        public string Unidade { get; set; }
        public long refIva { get; set; }
        public long refProdutoPlanoProfile { get; set; }
        public ProdutoTipos Tipo { get; set; }
        public bool Activo { get; set; }

        public QuabeLor.Business.Taxes.IVA.Iva Iva
        {
            // The rate is loaded again on every read; assigning null stores 0 in refIva.
            get { return QuabeLor.Business.Taxes.IVA.Iva.GetByID(Database, refIva); }
            set { refIva = value == null ? 0 : value.ID; }
        }

        public QuabeLor.Business.Familias.Familia Familia
        {
            get { return QuabeLor.Business.Familias.Familia.GetByID(Database, refFamilia); }
            // As with Iva, each read is a fresh lookup, and assigning null stores refFamilia 0.
            set { refFamilia = value == null ? 0 : value.ID; }
        }
        public DateTime DataUltimaEntrada { get; set; }

        public Imagem Imagem
        {
            // A refImagem of 0 returns null without querying, so a product without a picture costs
            // no lookup.
            get { return refImagem == 0 ? null : Imagem.GetByID(Database, refImagem); }
        }
    }

    public class ProdutoList : DBEntityList<Produto>
    {
        public ProdutoList(Sige3Database db) : base(db) { }

        public void SelectByCodigo(string codigo)
        {
            // All non-deleted products with the code are loaded, so the list keeps duplicates when
            // several share it.
            SelectWhere("Codigo = @p0 AND deleted = 0", codigo);
        }

        public static Produto GetByCodigo(string codigo)
        {
            // A null or empty code returns null without querying.
            return string.IsNullOrEmpty(codigo) ? null : Produto.GetWhere("Codigo = @p0 AND deleted = 0", codigo);
        }

        public void SelectByExternalID(string externalID)
        {
            // Matches the id kept from the external system, skipping deleted rows.
            SelectWhere("ExternalID = @p0 AND deleted = 0", externalID);
        }
    }
}

namespace QuabeLor.Business.Produtos
{
    /// <summary>A group of products: tblProdutoGrupo.</summary>
    public class ProdutoGrupo : DBEntityExternal<ProdutoGrupo>
    {
        public ProdutoGrupo(Sige3Database db) : base(db) { }

        public string Nome { get; set; }
    }

    /// <summary>A tax sector of products: tblSectorIRS.</summary>
    public class SectorIRS : DBEntity<SectorIRS>
    {
        public SectorIRS(Sige3Database db) : base(db) { }

        public string Codigo { get; set; }
        public string Nome { get; set; }
    }
}

namespace QuabeLor.Business.Taxes.IVA
{
    /// <summary>A VAT rate: tblIva.</summary>
    public class Iva : DBEntity<Iva>
    {
        public Iva(Sige3Database db) : base(db) { }

        public string Codigo { get; set; }
        public decimal Taxa { get; set; }
    }

    public class IvaList : DBEntityList<Iva>
    {
        public IvaList(Sige3Database db) : base(db) { }

        public void SelectByCodigo(string codigo)
        {
            SelectWhere("Codigo = @p0 AND deleted = 0", codigo);
        }
    }
}

namespace QuabeLor.Business.CentroCustos
{
    /// <summary>A cost centre: tblCentroCusto.</summary>
    public class CentroCusto : DBEntity<CentroCusto>
    {
        public CentroCusto(Sige3Database db) : base(db) { }

        public string Codigo { get; set; }
        public string Descricao { get; set; }
    }

    public class CentroCustoList : DBEntityList<CentroCusto>
    {
        public CentroCustoList(Sige3Database db) : base(db) { }

        /// <summary>The cost centre of that code, inactive ones too.</summary>
        public void SelectByCodigo(string codigo)
        {
            // There is no deleted filter, so deleted cost centres with the code are loaded as
            // well.
            SelectWhere("Codigo = @p0", codigo);
        }
    }
}

namespace QuabeLor.Business.Terceiros.CondicoesPagamentos
{
    /// <summary>A payment term: tblCondicaoPagamento.</summary>
    public class CondicaoPagamento : DBEntity<CondicaoPagamento>
    {
        public CondicaoPagamento(Sige3Database db) : base(db) { }

        public string Codigo { get; set; }
        public string Nome { get; set; }
        public int Dias { get; set; }
    }

    public class CondicaoPagamentoList : DBEntityList<CondicaoPagamento>
    {
        public CondicaoPagamentoList(Sige3Database db) : base(db) { }

        public void SelectByCodigo(string codigo)
        {
            SelectWhere("Codigo = @p0 AND deleted = 0", codigo);
        }
    }
}
