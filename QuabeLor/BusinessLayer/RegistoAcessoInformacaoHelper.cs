using System;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Sige3.Business;

namespace BusinessLayer.ViewModels
{
    /// <summary>Records each read and change of personal data (tblRegistoAcessoInformacao).</summary>
    public static class RegistoAcessoInformacaoHelper
    {
        public static void Log(string registo, string accao, string tabela)
        {
            Sige3AppBase.Database.ExecuteNonQuery(
                "INSERT INTO tblRegistoAcessoInformacao (Data, Registo, Accao, Tabela, Utilizador) VALUES (now(), @p0, @p1, @p2, @p3)",
                registo, accao, tabela, "WebService");
        }

        public static void LogCreateOrUpdate(Utilizador antes, Utilizador depois)
        {
            if (depois == null) return;
            Log("Utilizador:" + depois.ID, antes == null ? "Criar" : "Alterar", "tblUtilizador");
        }
    }
}
