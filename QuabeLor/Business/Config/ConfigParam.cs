using System;
using QuabeLor.Business.Produtos;
using QuabeLor.Data;
using QuabeLor.Data.Sige3;
using QuabeLor.Sige3.Business;

namespace QuabeLor.BusinessLayer.Config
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
    using QuabeLor.BusinessLayer.Config;

    /// <summary>The system's parameters.</summary>
    public static class Sistema
    {
        public static class Params
        {
            public static string WebServicePasswordCodevision { get { return ConfigParamList.Get("Sistema.WebServicePasswordCodevision"); } }
            public static string WebServicePasswordInovar { get { return ConfigParamList.Get("Sistema.WebServicePasswordInovar"); } }
            public static string WebServicePasswordEdubox { get { return ConfigParamList.Get("Sistema.WebServicePasswordEdubox"); } }
            public static string WebServicePasswordRentarel { get { return ConfigParamList.Get("Sistema.WebServicePasswordRentarel"); } }
        }
    }
}

namespace QuabeLor.Business.MioApplication.SIGE
{
    using System.Collections.Generic;
    using System.Linq;
    using QuabeLor.BusinessLayer.Config;
    using QuabeLor.Business.Documentos;
    using QuabeLor.Business.Produtos;
    using QuabeLor.Types.Enums;

    /// <summary>The parameters of the integrations with outside systems (Integracoes.*).</summary>
    public class Integracoes
    {
        private static List<long> Ids(string chave)
        {
            return (ConfigParamList.Get(chave) ?? "").Split(new[] { ',', ';' }, System.StringSplitOptions.RemoveEmptyEntries)
                .Select(s => long.Parse(s.Trim())).ToList();
        }

        /// <summary>Synchronising students leaves their level alone.</summary>
        public bool SyncNaoAlteraEscalao { get { return ConfigParamList.GetBool("Integracoes.SyncNaoAlteraEscalao"); } }
        public string RENTAREL_APIUrl { get { return ConfigParamList.Get("Integracoes.RENTAREL_APIUrl"); } }
        public string RENTAREL_APICliente { get { return ConfigParamList.Get("Integracoes.RENTAREL_APICliente"); } }
        public string RENTAREL_APITipo { get { return ConfigParamList.Get("Integracoes.RENTAREL_APITipo"); } }
        public string RENTAREL_APIPass { get { return ConfigParamList.Get("Integracoes.RENTAREL_APIPass"); } }

        /// <summary>How uniFLOW identifies the user: by process number (0) or by card serial (1).</summary>
        public UniflowKeyTipos IdentificadorUniFLOW
        {
            get
            {
                int v;
                return int.TryParse(ConfigParamList.Get("Integracoes.IdentificadorUniFLOW"), out v) ? (UniflowKeyTipos)v : UniflowKeyTipos.Processo;
            }
        }

        /// <summary>The groups whose accounts of a kind do not pay for printing (ids separated by commas).</summary>
        public List<long> UniflowBloqueiGrupoNormal { get { return Ids("Integracoes.UniflowBloqueiGrupoNormal"); } }
        public List<long> UniflowBloqueiGrupoArtigoApoio { get { return Ids("Integracoes.UniflowBloqueiGrupoArtigoApoio"); } }
        public List<long> UniflowBloqueiGrupoSuplementos { get { return Ids("Integracoes.UniflowBloqueiGrupoSuplementos"); } }

        /// <summary>The printing product of the SelsaBex (Canon) machines, by code.</summary>
        public Produto ProdutoCarregamentoCannon { get { return ProdutoList.GetByCodigo(ConfigParamList.Get("Integracoes.ProdutoCarregamentoCannon")); } }
    }

    /// <summary>The school system's parameters.</summary>
    public static class Params
    {
        public static Integracoes Integracoes
        {
            get { return new Integracoes(); }
        }

        /// <summary>The printing product of the PrintAnyWay machines, by code.</summary>
        public static Produto ProdutoImpressao
        {
            get { return ProdutoList.GetByCodigo(ConfigParamList.Get("SIGE.ProdutoImpressao")); }
        }

        public static class Serie
        {
            public static SerieDocumento GetSerie(System.DateTime data, TipoConfiguracaoSerie tipo, object posto = null)
            {
                return SerieDocumento.Get(data, tipo);
            }
        }

        public static class Multibanco
        {
            public static SerieDocumento SerieCarregamentoMB
            {
                get { return SerieDocumento.Get(System.DateTime.Now, TipoConfiguracaoSerie.CarregamentoMB); }
            }
        }
    }
}

namespace QuabeLor.Business.MioApplication.SIGE.Web
{
    using QuabeLor.BusinessLayer.Config;

    /// <summary>The web portal's parameters.</summary>
    public static class Params
    {
        public static bool WebBloqueioIP { get { return ConfigParamList.GetBool("Web.WebBloqueioIP"); } }
    }
}

namespace QuabeLor.Applications
{
    using QuabeLor.BusinessLayer.Config;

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
                    get { return QuabeLor.Business.MioApplication.SIGE.Params.Integracoes; }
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
                        get { return ProdutoList.GetByCodigo(ConfigParamList.Get("Gestor.IntegracaoProdutoCustoZero")); }
                    }
                }
            }
        }
    }
}

namespace QuabeLor.Types.Enums
{
    public enum UniflowKeyTipos
    {
        Processo = 0,
        Cartao = 1
    }
}

namespace QuabeLor.Business.Licences
{
    using QuabeLor.BusinessLayer.Config;
    using QuabeLor.Copyright;

    /// <summary>The installed licence: the usage key kept as the parameter Sistema.ChaveUtilizacao.</summary>
    public static class Licenca
    {
        /// <summary>The licence's SysID when the key is valid and in date, else "".</summary>
        public static string SYSID
        {
            get
            {
                var chave = ConfigParamList.Get("Sistema.ChaveUtilizacao");
                if (string.IsNullOrEmpty(chave)) return "";
                var c = new ChaveUtilizacao(chave);
                return c.IsValid() && c.EstaValida() ? c.SysID.Trim() : "";
            }
        }
    }
}
