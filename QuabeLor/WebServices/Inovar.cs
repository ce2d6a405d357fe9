/*
 * Fills report lists for a period by running aggregate SQL on Sige3AppBase.Database, with the two
 * DateTime bounds bound to @p0 and @p1. Each Select clears its list first, then adds rows built
 * from the query's columns by position.
 */
using System;
using System.Collections.Generic;
using System.Data;
using QuabeLor.Sige3.Business;

namespace QuabeLor.WebServices.Inovar
{
    /// <summary>Stock movements of a family of products in a period (what report 217 shows).</summary>
    public class InovarMovimentosPorFamilia
    {
        public string Familia { get; set; }
        public decimal Entradas { get; set; }
        public decimal Saidas { get; set; }
    }

    public class InovarMovimentosPorFamiliaList : List<InovarMovimentosPorFamilia>
    {
        public void Select(DateTime inicio, DateTime fim)
        {
            // Clearing first keeps a second call from adding to the rows of the first.
            Clear();
            // Movements of Tipo 0 add Quant times PrecoUnitario to Entradas, and those of Tipo 1
            // add it to Saidas. A CASE without ELSE yields NULL, which SUM skips and COALESCE
            // turns into 0. Only families with a non-deleted movement in the period, both ends
            // included, appear. Example: entries of 2 at 3.50 and 1 at 1.00 give Entradas 8.00.
            foreach (DataRow r in Sige3AppBase.Database.Select(
                "SELECT f.Nome, COALESCE(SUM(CASE WHEN io.Tipo = 0 THEN io.Quant * io.PrecoUnitario END), 0) AS Entradas, " +
                "COALESCE(SUM(CASE WHEN io.Tipo = 1 THEN io.Quant * io.PrecoUnitario END), 0) AS Saidas " +
                "FROM tblProdutoIO io JOIN tblProduto p ON p.ID = io.refProduto JOIN tblFamilia f ON f.ID = p.refFamilia " +
                "WHERE io.deleted = 0 AND io.Data BETWEEN @p0 AND @p1 GROUP BY f.Nome ORDER BY f.Nome", inicio, fim).Rows)
                Add(new InovarMovimentosPorFamilia { Familia = (string)r[0], Entradas = Convert.ToDecimal(r[1]), Saidas = Convert.ToDecimal(r[2]) });
        }
    }

    /// <summary>Recharges registered in a period (what report 203 shows by employee).</summary>
    public class InovarCarregamentosPorFuncionario
    {
        public decimal Total { get; set; }
    }

    public class InovarCarregamentosPorFuncionarioList : List<InovarCarregamentosPorFuncionario>
    {
        /// <summary>One row: the period's total of all the employees.</summary>
        public void Select(DateTime inicio, DateTime fim)
        {
            Clear();
            // An aggregate without GROUP BY returns exactly one row even when no document matches,
            // so Rows[0] always exists and then reads 0.
            var r = Sige3AppBase.Database.Select(
                "SELECT COALESCE(SUM(Total), 0) FROM tblDocumento WHERE deleted = 0 AND Tipo = 1 AND Data BETWEEN @p0 AND @p1", inicio, fim).Rows[0];
            Add(new InovarCarregamentosPorFuncionario { Total = Convert.ToDecimal(r[0]) });
        }
    }

    /// <summary>Canteen revenue of a period, with and without subsidy (what report 185 shows).</summary>
    public class InovarReceitasRefeitorioPorSubsidio
    {
        public decimal Total { get; set; }
        public decimal Subsidiado { get; set; }
        public decimal NaoSubsidiado { get; set; }
    }

    public class InovarReceitasRefeitorioPorSubsidioList : List<InovarReceitasRefeitorioPorSubsidio>
    {
        public void Select(DateTime inicio, DateTime fim)
        {
            Clear();
            // Sums Tipo 2 documents three ways. Example: subsidised documents totalling 10 and an
            // unsubsidised one of 5 give Total 15, Subsidiado 10 and NaoSubsidiado 5.
            var r = Sige3AppBase.Database.Select(
                "SELECT COALESCE(SUM(Total), 0), COALESCE(SUM(CASE WHEN Subsidiado THEN Total END), 0), COALESCE(SUM(CASE WHEN NOT Subsidiado THEN Total END), 0) " +
                "FROM tblDocumento WHERE deleted = 0 AND Tipo = 2 AND Data BETWEEN @p0 AND @p1", inicio, fim).Rows[0];
            Add(new InovarReceitasRefeitorioPorSubsidio { Total = Convert.ToDecimal(r[0]), Subsidiado = Convert.ToDecimal(r[1]), NaoSubsidiado = Convert.ToDecimal(r[2]) });
        }
    }
}
