using System;
using SIGEWebService;

namespace QuabeLor.WebServices.DataClasses
{
    /// <summary>An account's plan entry, as instances of the recharge service hand it to each other.</summary>
    public class WSPlanoCC : WSEntity<WSPlanoCC, QuabeLor.Business.Planos.PlanoCC>
    {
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
}
