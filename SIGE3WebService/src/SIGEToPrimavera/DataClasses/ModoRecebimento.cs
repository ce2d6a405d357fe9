/*
 * Turns one payment record of a document into an export row holding a payment-type code, an amount
 * and a cheque number. Values are copied once in the constructor, so later changes to the
 * DocumentoPagamento are not seen. Balcao and Predatado are never filled from the payment and keep
 * whatever callers assign.
 */
using SIGEWebService;
using QuabeLor.Business.Documentos;
using QuabeLor.Types.Enums;

namespace SIGEToPrimavera.DataClasses
{
    public class ModoRecebimento :EntityWrapper<DocumentoPagamento>
    {
        DocumentoPagamento p;
        /// <summary>
        /// Leaves all properties at their defaults: TipoPagamento at the enum's zero value, Valor
        /// at 0, the strings null and Predatado false.
        /// </summary>
        public ModoRecebimento()
        {
            
        }
        /// <summary>
        /// Classifies the payment mode: cash becomes Num, cheque Dep, individual account debit Mb,
        /// and every other mode Outro. For example, a cheque of 50.00 yields TipoPagamento Dep,
        /// Valor 50.00 and its cheque number.
        /// </summary>
        public ModoRecebimento(DocumentoPagamento documentoPagamento)
        {
            switch (documentoPagamento.Modo.TipoEnum)
            {
                case ModoPagamentoTipos.Dinheiro:
                    TipoPagamento=TiposPagamento.Num;
                    break;
                case ModoPagamentoTipos.Cheque:
                    TipoPagamento=TiposPagamento.Dep;
                    break;
                case ModoPagamentoTipos.DebitoContaIndividual:
                    TipoPagamento = TiposPagamento.Mb;
                    break;
                default:
                    TipoPagamento = TiposPagamento.Outro;
                    break;
            }
            Valor = documentoPagamento.Total;
            NumeroCheque = documentoPagamento.NumeroCheque;
        }

        public TiposPagamento TipoPagamento
        {
            get; set; 
        }

        public decimal Valor
        {
            get; set;
        }

        private string _NumeroCheque;
        public string NumeroCheque
        {
            get
            {
                return _NumeroCheque;
            }
            set
            {
                _NumeroCheque = value;
            }
        }

        private string _Balcao;
        public string Balcao
        {
            get
            {
                return _Balcao;
            }
            set
            {
                _Balcao = value;
            }
        }

        private bool _Predatado;
        public bool Predatado
        {
            get
            {
                return _Predatado;
            }
            set
            {
                _Predatado = value;
            }
        }

    }
}
