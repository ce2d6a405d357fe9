using System;
using System.Collections.Generic;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace CashHardware
{
    public class InventoryResponse
    {

        List<Dinheiro> _Moedas;
        List<Dinheiro> _Notas;

        public List<Dinheiro> Moedas
        {
            get { return _Moedas; }
            set { _Moedas = value; }
        }

        public List<Dinheiro> Notas
        {
            get { return _Notas; }
            set { _Notas = value; }
        }

        /// <summary>
        /// Sums Valor over both lists and skips null entries. Float addition can leave small
        /// rounding noise in the total.
        /// </summary>
        internal float GetTotal()
        {
            float total = 0;
          
            foreach (var item in Moedas)
            {
                if (item != null)
                    total += item.Valor;
            }

            foreach (var item in Notas)
            {
                if (item != null)
                    total += item.Valor;
            }

            return total;
        }

        /// <summary>
        /// Change owed is valorPago - total. It is paid greedily from the last list entry back to the
        /// first, so it runs largest first only when the lists are in ascending order.
        /// </summary>
        internal bool CheckValorDevolver(decimal valorPago, decimal total)
        {
            var disponivel = valorPago - total;


            if (disponivel < 0)
                return false;

            if(disponivel == 0)
                return true;


            //Necessario calcular se é possivel dar o troco.
            for (int i = Notas.Count - 1; i >= 0; i--)
                DescontarTroco(Notas[i].ValorUnitario, Notas[i].Qtd, ref disponivel);
            
            for (int i = Moedas.Count - 1; i >= 0; i--)
                DescontarTroco(Moedas[i].ValorUnitario, Moedas[i].Qtd, ref disponivel);
            
            // Change counts as payable only when the greedy pass leaves exactly zero. For example,
            // 7.50 owed with two notes of 5 takes one note and stops at 2.50.
            return disponivel == 0;
        }

        /// <summary>
        /// Takes valorUnitario from troco until the stock runs out or valorUnitario exceeds what is
        /// left. quantidade is a copy, so the caller's Qtd never changes. The return value is always
        /// false and is ignored.
        /// </summary>
        private bool DescontarTroco(float valorUnitario, int quantidade, ref decimal troco)
        {
            if (quantidade == 0)
                return false;

            if (valorUnitario > (float)troco)
                return false;

            troco = troco - (decimal)valorUnitario;
            quantidade--;
            // Rounds to two places so that float-to-decimal noise does not stop the remainder from
            // reaching zero.
            troco = Math.Round(troco, 2);
            return DescontarTroco(valorUnitario, quantidade, ref troco);
        }

        /// <summary>
        /// Builds entries like "|5: 10". The cast to int drops the fractional part of
        /// ValorUnitario.
        /// </summary>
        internal string GetStringMoedas()
        {
            var s = "";
            foreach (var item in Moedas)
            {
                if (item != null)
                    s += $"|{(int)item.ValorUnitario}: {item.Valor}";
            }

            return s;
        }
        internal string GetStringNotas()
        {
            var s = "";
            foreach (var item in Notas)
            {
                if (item != null)
                    s += $"|{(int)item.ValorUnitario}: {item.Valor}";
            }

            return s;
        }
    }
}
