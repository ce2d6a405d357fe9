/*
 * Reads the configuration rows keyed "UrlRedirectAPI" once per process and caches them in a static
 * field. Their non-empty values are exposed as the list of URLs that setRecharge forwards plan
 * lines to.
 */
using QuabeLor.BusinessLayer.Config;
using QuabeLor.Applications.SIGE3;
using System;
using System.Collections.Generic;
using System.Web;
using QuabeLor.Applications;
using QuabeLor.Sige3.Business;
using QuabeLor.Enums;

namespace CarregamentoAPI
{
    public class BaseAPI
    {
        private static ConfigParamList _Parametros;
        static ConfigParamList Parametros
        {
            get
            {
                // The rows are cached after the first read, so later changes to them are not
                // picked up while the process keeps running.
                if (_Parametros != null)
                    return _Parametros;

                ConfigParamList parametros = new ConfigParamList(Sige3AppBase.Database);
                parametros.SelectByChave("UrlRedirectAPI");

                return _Parametros = parametros;
            }
        }

        public static List<string> Urls
        {
            get {
                List<string> Res = new List<string>();

                foreach (ConfigParam p in Parametros)
                {
                    if (!String.IsNullOrEmpty(p.Valor))
                        Res.Add(p.Valor);
                }
                return Res;

            }
        }
    }
}
