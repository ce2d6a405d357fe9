using System;
using QuabeLor.Business.Produtos;
using QuabeLor.Data;
using QuabeLor.Data.Sige3;
using QuabeLor.Sige3.Business;

namespace QuabeLor.Business.Config
{
    /// <summary>A parameter of the system: a row (Chave, Valor) of tblConfigParam.</summary>
    public class ConfigParam : DBEntity<ConfigParam>
    {
        public ConfigParam(Sige3Database db) : base(db) { }

        public string Chave { get; set; }
        public string Valor { get; set; }
    }

    public class ConfigParamList : DBEntityList<ConfigParam>
    {
        public ConfigParamList(Sige3Database db) : base(db) { }

        public void SelectByChave(string chave)
        {
            SelectWhere("Chave = @p0 AND deleted = 0", chave);
        }

        /// <summary>The value of the parameter, or null when it is not set.</summary>
        public static string Get(string chave)
        {
            var list = new ConfigParamList(Sige3AppBase.Database);
            list.SelectByChave(chave);
            return list.Count == 0 ? null : list[0].Valor;
        }

        public static bool GetBool(string chave)
        {
            var v = Get(chave);
            return v == "1" || string.Equals(v, "true", StringComparison.OrdinalIgnoreCase);
        }
    }
}

namespace QuabeLor.Business.MioApplication.SIGE
{
    using QuabeLor.Business.Config;

    /// <summary>The system's parameters.</summary>
    public static class Sistema
    {
        public static class Params
        {
            public static string WebServicePasswordCodevision { get { return ConfigParamList.Get("Sistema.WebServicePasswordCodevision"); } }
            public static string WebServicePasswordInovar { get { return ConfigParamList.Get("Sistema.WebServicePasswordInovar"); } }
            public static string WebServicePasswordEdubox { get { return ConfigParamList.Get("Sistema.WebServicePasswordEdubox"); } }
        }
    }
}

namespace QuabeLor.Business.MioApplication.SIGE
{
    using QuabeLor.Business.Config;

    /// <summary>The parameters of the integrations with outside systems.</summary>
    public class Integracoes
    {
        /// <summary>Synchronising students leaves their level alone.</summary>
        public bool SyncNaoAlteraEscalao { get { return ConfigParamList.GetBool("Integracoes.SyncNaoAlteraEscalao"); } }
    }
}

namespace QuabeLor.Business.MioApplication.SIGE.Web
{
    using QuabeLor.Business.Config;

    /// <summary>The web portal's parameters.</summary>
    public static class Params
    {
        public static bool WebBloqueioIP { get { return ConfigParamList.GetBool("Web.WebBloqueioIP"); } }
    }
}

namespace QuabeLor.Applications
{
    using QuabeLor.Business.Config;

    /// <summary>The application's parameters.</summary>
    public static class MioApplication
    {
        public static class Params
        {
            /// <summary>Years a new card is valid (MioApplication.ValidadeCartoes), 1 when not set.</summary>
            public static int ValidadeCartoes
            {
                get
                {
                    int anos;
                    return int.TryParse(ConfigParamList.Get("MioApplication.ValidadeCartoes"), out anos) ? anos : 1;
                }
            }
        }

        public static class SIGE
        {
            public static class Params
            {
                public static QuabeLor.Business.MioApplication.SIGE.Integracoes Integracoes
                {
                    get { return new QuabeLor.Business.MioApplication.SIGE.Integracoes(); }
                }
            }
        }
    }

    /// <summary>The back office application (Gestor) and its logs.</summary>
    public class CalteviaApplicationBase : MioApplicationBase { }

    /// <summary>The back office's parameters.</summary>
    public static class CalteviaApplication
    {
        public static class SIGE
        {
            public static class Gestor
            {
                public static class Params
                {
                    /// <summary>The product of zero-cost meals (Gestor.IntegracaoProdutoCustoZero, a product code), or null.</summary>
                    public static Produto IntegracaoProdutoCustoZero
                    {
                        get
                        {
                            var codigo = ConfigParamList.Get("Gestor.IntegracaoProdutoCustoZero");
                            if (string.IsNullOrEmpty(codigo)) return null;
                            var list = new ProdutoList(Sige3AppBase.Database);
                            list.SelectByCodigo(codigo);
                            return list.Count == 0 ? null : list[0];
                        }
                    }
                }
            }
        }
    }
}
