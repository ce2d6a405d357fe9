/*
 * Models a stack of identical cash units as a count and a per-unit value, with the total derived
 * from both.
 */
namespace CashHardware
{
    public class Dinheiro
    {
        private int _Qtd = 0;
        public int Qtd
        {
            get { return this._Qtd; }
            set { this._Qtd = value; }
        }

        public float Valor
        {
            // Recomputed on each read, not stored, so it follows any later change to either
            // property; for example, 3 units at 0.5 give 1.5.
            get { return this.Qtd * this.ValorUnitario; }
        }

        private float _ValorUnitario = 0;
        public float ValorUnitario
        {
            get { return this._ValorUnitario; }
            set { this._ValorUnitario = value;
            }
        }
    }
}
