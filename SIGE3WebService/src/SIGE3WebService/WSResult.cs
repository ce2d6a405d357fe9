/*
 * Generic web-service reply holding a success flag, error code, error message and value.
 */
using System.Web;

namespace SIGE3WebService
{
    public class WSResult<T>
    {
        public bool Sucesso { get; set; }
        public int CodigoErro { get; set; }
        public string MensagemErro { get; set; }
        public T Valor { get; set; }
    }
}
