using System;
using System.Collections.Generic;
using QuabeLor.Data;
using QuabeLor.Data.Sige3;
using QuabeLor.Sige3.Business;

namespace QuabeLor.Business.Utilizadores.Contas
{
    public enum ContaTipos
    {
        Normal = 0,
        AlunoComSubsidio = 1,
        AlunoDepositoArtigos = 2,
        AlunoDepositoManuais = 3,
        AlunoDepositoVisitaEstudo = 4,
        ArtigoApoio = 5,
        Suplemento = 6,
        Premios = 7
    }

    /// <summary>
    /// One of a user's accounts: tblConta. Saldo is what the user owes (a credit is negative, as the
    /// sale services read it: SaldoInv is the money available); every change is a plan entry (tblPlano).
    /// </summary>
    public class UtilizadorConta : DBEntity<UtilizadorConta>
    {
        public UtilizadorConta(Sige3Database db) : base(db) { }

        public override string TableName
        {
            get { return "tblConta"; }
        }

        public long refUtilizador { get; set; }
        public ContaTipos Tipo { get; set; }
        public decimal Saldo { get; set; }
        public bool Substituida { get; set; }

        public decimal SaldoInv
        {
            get { return -Saldo; }
        }

        /// <summary>The account's entries in the plan carry its ID.</summary>
        public long refPlano
        {
            get { return ID; }
        }

        /// <summary>The user's account of that type, null when there is none.</summary>
        public static UtilizadorConta Get(Sige3Database db, long utilizadorID, ContaTipos tipo)
        {
            return GetWhere<UtilizadorConta>(db, "refUtilizador = @p0 AND Tipo = @p1 AND deleted = 0", utilizadorID, (int)tipo);
        }

        /// <summary>The user's account of that type, made when missing.</summary>
        public static UtilizadorConta GetOrCreate(Sige3Database db, long utilizadorID, ContaTipos tipo)
        {
            var conta = Get(db, utilizadorID, tipo);
            if (conta != null) return conta;
            conta = new UtilizadorConta(db) { refUtilizador = utilizadorID, Tipo = tipo };
            return conta.Insert() > 0 ? conta : null;
        }

        /// <summary>
        /// A recharge of the account: a recharge document of the value on the series, the money credited
        /// and its plan entry, in the caller's transaction; null when it fails.
        /// </summary>
        public QuabeLor.Business.Documentos.Documento CarregamentoMB(bool imprimir, decimal valor, DateTime data, QuabeLor.Business.Documentos.SerieDocumento serie, string modoCarregamento)
        {
            var doc = new QuabeLor.Business.Documentos.Documento(Database) { Tipo = QuabeLor.Business.Documentos.DocumentoTipos.Carregamento, Descricao = "Carregamento " + modoCarregamento };
            doc.FillUtilizador(serie, data, this);
            doc.Linhas.AddNormal(null, "Carregamento " + modoCarregamento, 1, new QuabeLor.Business.Produtos.PrecoProduto(valor, valor));
            return doc.InsertAndIntegrate(true, null, null).IsOk() ? doc : null;
        }

        /// <summary>Adds the value to what the user owes (a charge is positive) and records the entry.</summary>
        public bool Movimentar(decimal valor, string descricao, long refDocumento = 0)
        {
            Database.StartTransactionIfStartedByMe();
            try
            {
                Saldo += valor;
                if (!Update() || new QuabeLor.Business.Planos.PlanoCC(Database) { refPlano = refPlano, Valor = valor, Descricao = descricao, refDocumento = refDocumento }.Insert() == 0)
                {
                    Database.RollbackIfStartedByMe();
                    return false;
                }
                Database.CommitIfStartedByMe();
                return true;
            }
            catch
            {
                Database.RollbackIfStartedByMe();
                throw;
            }
        }
    }
}

namespace QuabeLor.Business.Caixas
{
    /// <summary>A cash closing of a workstation: tblFechoCaixa.</summary>
    public class FechoCaixa : DBEntity<FechoCaixa>
    {
        public FechoCaixa(Sige3Database db) : base(db) { }

        public long refPosto { get; set; }
        public DateTime Data { get; set; }
        public decimal TotalNumerario { get; set; }
        public decimal TotalCarregamentos { get; set; }
        public decimal TotalVendas { get; set; }
        public string Operador { get; set; }
    }
}

namespace QuabeLor.Business.Planos
{
    /// <summary>An entry of an account in the plan (plano de conta corrente): tblPlano.</summary>
    public class PlanoCC : DBEntity<PlanoCC>
    {
        public PlanoCC(Sige3Database db) : base(db)
        {
            Data = DateTime.Now;
            UPD = DateTime.Now;
            Mes = Data.Month;
            USR = "WebService";
            PC = Environment.MachineName;
        }

        public override string TableName
        {
            get { return "tblPlano"; }
        }

        public DateTime Data { get; set; }
        public string Descricao { get; set; }
        public bool Igonar { get; set; }
        public bool IsSaldoInicial { get; set; }
        public int Mes { get; set; }
        public string PC { get; set; }
        public long refDocumento { get; set; }
        public long refFechoCaixa { get; set; }
        public long refPlano { get; set; }
        public DateTime UPD { get; set; }
        public string USR { get; set; }
        public decimal Valor { get; set; }
    }

    public class PlanoCCList : DBEntityList<PlanoCC>
    {
        public PlanoCCList(Sige3Database db) : base(db) { }

        public void SelectByDocumento(QuabeLor.Business.Documentos.Documento doc)
        {
            SelectWhere("refDocumento = @p0 AND deleted = 0", doc.ID);
        }
    }
}
