using System;
using QuabeLor.Business.Images;
using QuabeLor.Data;
using QuabeLor.Data.Sige3;

namespace QuabeLor.Business.Produtos
{
    /// <summary>A product of the shop, canteen or stock: tblProduto.</summary>
    public class Produto : DBEntityExternal<Produto>
    {
        public Produto(Sige3Database db) : base(db) { }

        public string Codigo { get; set; }
        public string Descricao { get; set; }
        public decimal Preco { get; set; }
        public long refFamilia { get; set; }
        public long refProdutoGrupo { get; set; }
        public long refSectorIRS { get; set; }
        public long refImagem { get; set; }
        public decimal PrecoUltimaEntrada { get; set; }
        public DateTime DataUltimaEntrada { get; set; }

        public Imagem Imagem
        {
            get { return refImagem == 0 ? null : Imagem.GetByID(Database, refImagem); }
        }
    }

    public class ProdutoList : DBEntityList<Produto>
    {
        public ProdutoList(Sige3Database db) : base(db) { }

        public void SelectByCodigo(string codigo)
        {
            SelectWhere("Codigo = @p0 AND deleted = 0", codigo);
        }

        public void SelectByExternalID(string externalID)
        {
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
