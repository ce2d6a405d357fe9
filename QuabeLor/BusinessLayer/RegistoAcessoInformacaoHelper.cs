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

        /// <summary>Records a user's creation (no user before) or change.</summary>
        public static void LogCreateOrUpdate(Utilizador antes, Utilizador depois)
        {
            var u = depois ?? antes;
            Log("Utilizador" + (u == null ? "" : ":" + u.ID), antes == null ? "Criar" : "Alterar", "tblUtilizador");
        }
    }
}
