/*
 * Loads the configuration entries stored under the key UrlRedirectAPI and exposes their non-empty
 * values as a list of URLs. setRecharge sends each new ledger entry to every URL in this list.
 */
using QuabeLor.BusinessLayer;
using QuabeLor.BusinessLayer.Config;
using QuabeLor.Sige3.Business;
using System.Collections.Generic;

namespace CarregamentoAPI
{
    public class BaseAPI
    {
        /// <summary>
        /// Filled on the first read of Parametros and then kept for the life of the process, so
        /// later changes to the configuration are not picked up.
        /// </summary>
        private static ConfigParamList _Parametros = null;

        private static ConfigParamList Parametros
        {
            get
            {
                if (_Parametros != null)
                    return _Parametros;

                var parametros = new ConfigParamList(Sige3AppBase.Database);

                parametros.SelectByChave("UrlRedirectAPI");
                return _Parametros = parametros;
            }

        }

        public static List<string> Urls
        {
            get
            {
                List<string> list = new List<string>();

                // A new list is built on every read. Entries with a null or empty Valor are
                // skipped, so an unset key gives an empty list and nothing is forwarded.
                foreach (var item in Parametros)
                {
                    if (!string.IsNullOrEmpty(item.Valor))
                        list.Add(item.Valor);
                }

                return list;
            }
        }
    }
}
