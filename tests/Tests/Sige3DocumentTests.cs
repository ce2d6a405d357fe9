/*
 * Inserts one day of documents and stock movements, then checks document lists, PDF text and the
 * totals computed from them. Tipo 1 rows are recharges made by an operator, and Tipo 2 rows are
 * canteen receipts flagged as subsidised or not. PdfText turns each returned PDF into text, which
 * is searched for table rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static Backend.Tests.Sige3;

namespace Backend.Tests
{
    public class Sige3DocumentTests
    {
        [Fact]
        public void DocumentsReportsAndInovarTotalsAreComputedFromTheData()
        {
            var ws = Service;
            var dia = new DateTime(2032, 2, 3);
            var fim = dia.AddDays(1);
            var func = Insert("tblUtilizador", "Nome", "Funcionária Rosa");
            var u = Insert("tblUtilizador", "Nome, Processo", "Rita", 777L);
            var venda = Insert("tblDocumento", "Tipo, Serie, Num, Data, refUtilizador, Total", 0, "V", 1L, dia.AddHours(10), u, 1.30m);
            Insert("tblDocumentoLinha", "refDocumento, Descricao, Quant, PrecoUnitario, Total", venda, "Sumo natural", 1m, 1.30m, 1.30m);
            Insert("tblDocumento", "Tipo, Data, refOperador, Total", 1, dia.AddHours(9), func, 10m);
            Insert("tblDocumento", "Tipo, Data, refOperador, Total", 1, dia.AddHours(9.5), func, 5m);
            var sub = Insert("tblDocumento", "Tipo, Data, Total, Subsidiado", 2, dia.AddHours(12), 0.73m, true);
            Insert("tblDocumento", "Tipo, Data, Total, Subsidiado", 2, dia.AddHours(12.5), 1.46m, false);
            // Each family name includes the operator's row ID, so the report rows can be told
            // apart and found by name.
            var familia = Insert("tblFamilia", "Nome", "Bebidas " + func);
            var outra = Insert("tblFamilia", "Nome", "Papelaria " + func);
            var p = Insert("tblProduto", "Descricao, refFamilia", "Sumo", familia);
            var q = Insert("tblProduto", "Descricao, refFamilia", "Caderno", outra);
            Insert("tblProdutoIO", "refProduto, Tipo, Quant, PrecoUnitario, Data", p, 0, 24f, 0.3m, dia);
            Insert("tblProdutoIO", "refProduto, Tipo, Quant, PrecoUnitario, Data", p, 1, 4f, 0.5m, dia);
            Insert("tblProdutoIO", "refProduto, Tipo, Quant, PrecoUnitario, Data", q, 0, 10f, 1m, dia);

            Assert.Equal(new[] { sub }, ws.GetDocumentosSubsidiadosByDatas(dia, fim).Select(d => d.ID));
            // Three of the five documents on that day count as sales.
            Assert.Equal(3, ws.GetDocumentosVendasByDatas(dia, fim).Count);
            Assert.Contains("(Sumo natural | 1 | 1.30 | 1.30)", PdfText(ws.GetImpressaoPDFbyDoc(venda)));
            Assert.Contains("Utilizador: 777 Rita", PdfText(ws.GetImpressaoPDFbyDoc(venda)));
            // An unknown document yields null rather than an empty PDF.
            Assert.Null(ws.GetImpressaoPDFbyDoc(-1));

            // For the selected family: 24 in, 4 out, entry value 24 × 0.3 = 7.2 and exit value 4 ×
            // 0.5 = 2. The other family is left out by the ID list.
            var familias = PdfText(ws.RelatorioMovimentosPorFamiliaResumo(dia, fim, new List<long> { familia }));
            Assert.Contains("(Bebidas " + func + " | 24 | 4 | 7.2 | 2)", familias);
            Assert.DoesNotContain("Papelaria", familias);
            // The operator's two recharges are counted: 10 + 5 = 15.
            Assert.Contains("(Funcionária Rosa | 2 | 15", PdfText(ws.RelatorioCarregamentosPorFuncionarioResumo(dia, fim)).Replace("\u00e1", "á"));
            var refeitorio = PdfText(ws.RelatorioReceitasRefeitorioPorSubsidio(dia, fim));
            // The report shows one subsidised receipt of 0.73 and one non-subsidised receipt of
            // 1.46.
            Assert.Contains("(Subsidiado | 1 | 0.73", refeitorio);
            Assert.Contains("ubsidiado | 1 | 1.46", refeitorio);
            var resumo = PdfText(ws.RelatorioResumoPorDia(dia));
            Assert.Contains("(Carregamentos | 2 | 15", resumo);
            Assert.Contains("(Vendas | 1 | 1.3", resumo);

            Insert("tblDocumento", "Tipo, Data, refOperador, Total", 1, dia.AddHours(11), u, 25m);    // another operator's recharge
            // The recharge total covers every operator: 10 + 5 + 25 = 40. A range with no
            // documents gives 0.
            Assert.Equal(40m, ws.InovarCarregamentosTotal(dia, fim));
            Assert.Equal(0m, ws.InovarCarregamentosTotal(fim.AddDays(10), fim.AddDays(11)));
            var receitas = ws.InovarReceitasRefeitorioTotal(dia, fim);
            // The canteen total is 0.73 + 1.46 = 2.19, split by the Subsidiado flag.
            Assert.Equal(new[] { 2.19m, 0.73m, 1.46m }, new[] { receitas.Total, receitas.Subsidiado, receitas.NaoSubsidiado });
            var movimentos = ws.InovarMovimentosPorFamilia(dia, fim).Single(m => m.Familia == "Bebidas " + func);
            // The per-family values match the PDF summary: 7.2 in and 2 out.
            Assert.Equal(new[] { 7.2m, 2m }, new[] { movimentos.Entradas, movimentos.Saidas });
        }
    }
}
