/*
 * Checks how the ResultCash.Error overloads build their messages. It also checks
 * InventoryResponse's total, its summaries and its change checks, and the XML namespace of the
 * BrueBox types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using CashHardware;
using CashHardware.glory.service;
using Xunit;

namespace Backend.Tests
{
    public class CashHardwareTests
    {
        [Fact]
        public void ErrorOverloadsFormatOnlyWithSeveralValues()
        {
            // The (object) cast selects the single-value overload, which keeps the format text
            // unexpanded and puts the value in Dados.
            var one = ResultCash.Error("falta {0}", (object)"x");
            Assert.False(one.Ok);
            Assert.True(one.NotOk);
            Assert.Equal("falta {0}", one.Message);
            Assert.Equal("x", one.Dados);

            var two = ResultCash.Error("{0}+{1}", 1, 2);
            Assert.Equal("1+2", two.Message);
            // With several values the format is applied, so index 5 against two arguments throws.
            Assert.Throws<FormatException>(() => ResultCash.Error("{5}", 1, 2));
            Assert.Contains("InvalidOperationException", ResultCash.Error(new InvalidOperationException("m")).Message);
        }

        private static InventoryResponse Stock()
        {
            return new InventoryResponse
            {
                Moedas = new List<Dinheiro> { new Dinheiro { Qtd = 4, ValorUnitario = 0.5f }, null, new Dinheiro { Qtd = 1, ValorUnitario = 2f } },
                Notas = new List<Dinheiro> { new Dinheiro { Qtd = 2, ValorUnitario = 5f } }
            };
        }

        [Fact]
        public void InventoryTotalAndSummaries()
        {
            var inv = Stock();
            // 4 × 0.5 + 1 × 2 + 2 × 5 = 2 + 2 + 10 = 14.
            Assert.Equal(14f, inv.GetTotal());
            // Each entry is shown as its unit value, then its total. The 0.5 coin's unit shows as
            // 0 while its total, 4 × 0.5, shows as 2, and the null entry adds nothing.
            Assert.Equal("|0: 2|2: 2", inv.GetStringMoedas());
            // 2 notes × 5 = 10.
            Assert.Equal("|5: 10", inv.GetStringNotas());
        }

        [Fact]
        public void ChangeIsGivenGreedilyFromEachEntrysUnitValue()
        {
            var inv = new InventoryResponse
            {
                Moedas = new List<Dinheiro> { new Dinheiro { Qtd = 3, ValorUnitario = 0.5f } },
                Notas = new List<Dinheiro> { new Dinheiro { Qtd = 1, ValorUnitario = 5f } }
            };
            Assert.False(inv.CheckValorDevolver(1m, 2m));    // paid less than the total
            Assert.True(inv.CheckValorDevolver(2m, 2m));     // nothing to give back
            Assert.True(inv.CheckValorDevolver(8.5m, 2m));   // 5 + 3 x 0.5
            Assert.True(inv.CheckValorDevolver(3m, 2m));     // two coins of 0.5
            // Change of 9.5 − 2 = 7.5 exceeds the 6.5 in stock.
            Assert.False(inv.CheckValorDevolver(9.5m, 2m));  // 7.5 is more than the stock holds
            Assert.Equal(3, inv.Moedas[0].Qtd);              // the stock is not touched
        }

        [Fact]
        public void BrueBoxTypesSerializeInTheirNamespace()
        {
            var w = new StringWriter();
            // RCW100 is left empty and only RCW8X's AP is set.
            new XmlSerializer(typeof(RomVersionResponseType)).Serialize(w, new RomVersionResponseType { RCW100 = new RCW100RomVerType(), RCW8X = new RCW8XRomVerType { AP = "1.2" } });
            var xml = w.ToString();
            Assert.Contains("http://www.glory.co.jp/bruebox.xsd", xml);
            Assert.Contains(">1.2</AP>", xml);
            Assert.Contains("RCW100", xml);
        }
    }
}
