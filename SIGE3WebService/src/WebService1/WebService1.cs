/*
 * Declares three enums with default values counted from zero, so AlunoTipo.OutroDevedor is 1 and
 * TiposPagamento.Outro is 3.
 */
using System.Security.Authentication;
using System.Web.Services;
using System.Web.Script.Serialization;
using System.Data.SqlClient;

namespace WebService1
{
    public enum AlunoTipo
    {
        Cliente,
        OutroDevedor
    }
}

namespace SIGEToPrimavera.DataClasses
{
    public enum TipoDoc
    {
        ADC,
        ADCS,
        COM,
        COMS,
        DEV,
        Outro
    }

    public enum TiposPagamento
    {
        Num,
        Dep,
        Mb,
        Outro
    }
}
