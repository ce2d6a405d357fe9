/*
 * Holds the store entity, the stock movement record with its checks before insert, the fixed
 * messages of a refused meal sale, and the user groups with a lookup by kind.
 */
using System;
using QuabeLor.Business.Produtos;
using QuabeLor.Data;
using QuabeLor.Data.Sige3;

namespace QuabeLor.Business.Armazems
{
    /// <summary>A store of products: tblArmazem.</summary>
    public class Armazem : DBEntityExternal<Armazem>
    {
        public Armazem(Sige3Database db) : base(db) { }

        public string Nome { get; set; }
    }
}

namespace QuabeLor.Business.Produtos.IOs
{
    public enum ProdutoIOTipo
    {
        Entrada = 0,
        Saida = 1,
        Inventario = 2
    }

    /// <summary>A stock movement of a product in a store: tblProdutoIO.</summary>
    public class ProdutoIO : DBEntity<ProdutoIO>
    {
        /// <summary>
        /// A new movement is stamped with the current time; reading it from the database through
        /// Fill replaces that value with the stored one.
        /// </summary>
        public ProdutoIO(Sige3Database db) : base(db)
        {
            Data = DateTime.Now;
        }

        public long refProduto { get; set; }
        public long refArmazem { get; set; }
        public ProdutoIOTipo Tipo { get; set; }
        public float Quant { get; set; }
        public string Descricao { get; set; }
        public decimal PrecoUnitario { get; set; }
        public DateTime Data { get; set; }

        public Produto Produto
        {
            // Looks the product up on every read. Setting null stores 0, which Insert then
            // refuses.
            get { return Produto.GetByID(Database, refProduto); }
            set { refProduto = value == null ? 0 : value.ID; }
        }

        /// <summary>
        /// Checks the product before the store, so a movement missing both reports the product. A
        /// refusal returns 0 and leaves its message for ErrorMsg, as a failed base insert does.
        /// </summary>
        public override long Insert()
        {
            if (refProduto == 0) return Fail("Produto inválido");
            if (refArmazem == 0) return Fail("Armazém inválido");
            return base.Insert();
        }
    }
}

namespace QuabeLor.Business.Refeicoes
{
    /// <summary>Why a meal could not be sold or booked.</summary>
    public class RefeicaoVendaResult
    {
        private readonly string _msg;

        /// <summary>
        /// The constructor is private, so every result comes from one of the factory methods and
        /// carries that method's fixed message.
        /// </summary>
        private RefeicaoVendaResult(string msg)
        {
            _msg = msg;
        }

        public static RefeicaoVendaResult UtilizadorNull()
        {
            return new RefeicaoVendaResult("Utilizador inválido");
        }

        public static RefeicaoVendaResult AgendaInvalida()
        {
            return new RefeicaoVendaResult("Não foram indicadas refeições");
        }

        public static RefeicaoVendaResult ParametrosInvalidos()
        {
            return new RefeicaoVendaResult("O produto de refeições de custo zero não está configurado");
        }

        public string GetErrorMsg()
        {
            return _msg;
        }
    }
}

namespace QuabeLor.Business.Utilizadores.Grupos
{
    public enum UtilizadorGrupoTipos
    {
        Outros = 0,
        Alunos = 1,
        Funcionarios = 2
    }

    /// <summary>A group of users: tblUtilizadorGrupo.</summary>
    public class UtilizadorGrupo : DBEntityExternal<UtilizadorGrupo>
    {
        public UtilizadorGrupo(Sige3Database db) : base(db) { }

        public string Nome { get; set; }
        public string Descricao { get; set; }
        public UtilizadorGrupoTipos Tipo { get; set; }

        /// <summary>The group of that kind, null when there is none.</summary>
        public static UtilizadorGrupo GetGrupoByTipo(Sige3Database db, UtilizadorGrupoTipos tipo)
        {
            // Rows come ordered by ID, so when several groups share the kind the one with the
            // lowest ID is returned.
            return GetWhere<UtilizadorGrupo>(db, "Tipo = @p0 AND deleted = 0", (int)tipo);
        }
    }
}
