/*
 * Wraps one document line for export, reading its description, price text and quantity from the
 * DocumentoLinha; the empty setters mean any assigned value is dropped.
 */
using QuabeLor.Business.Documentos;
using SIGEWebService;
using QuabeLor.Data.Sige3;

namespace SIGEToPrimavera.DataClasses
{
    public class Linha : EntityWrapper<DocumentoLinha>
    {
        public Linha()
        {
        }

        public Linha(DocumentoLinha dl):base(dl)
        {
        }

        public string Artigo
        {
            get
            {
                return Entity.Descricao;
            }
            set
            {
            }
        }

        /// <summary>
        /// Passes the entity's Total1ComIvaAsStr string through unchanged, so the price reaches
        /// callers as text rather than a number.
        /// </summary>
        public string PrecoUnitario
        {
            get
            {
                return Entity.Total1ComIvaAsStr;
            }
            set
            {
            }
        }

        public string Quantidade
        {
            get
            {
                return Entity.Quant.ToString();
            }
            set
            {
            }
        }
    }
}
