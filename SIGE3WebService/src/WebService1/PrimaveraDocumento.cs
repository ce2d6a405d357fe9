/*
 * Packages a document for export as a header, its lines and its payment records, built eagerly
 * from the wrapped Documento when the object is constructed with one.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using SIGEToPrimavera.DataClasses;
using SIGEWebService;

namespace WebService1
{
    public class PrimaveraDocumento:EntityWrapper<QuabeLor.Business.Documentos.Documento>
    {
        /// <summary>
        /// Used when no document is supplied; it leaves both lists empty rather than null.
        /// </summary>
        public PrimaveraDocumento()
        {
            Linhas = new List<Linha>();
            ModosRecebimento = new List<ModoRecebimento>();
        }

        /// <summary>
        /// Copies the lines and payment records into wrapper lists once, so later changes to the
        /// document do not reach them, while Cabecalho is rebuilt from Entity on each read.
        /// </summary>
        public PrimaveraDocumento(QuabeLor.Business.Documentos.Documento doc):base(doc)
        {
            Linhas = Entity.Linhas.ConvertAll<Linha>(p => new Linha(p));
            QuabeLor.Business.Documentos.Tipos.ModoPagamentoList ml = new QuabeLor.Business.Documentos.Tipos.ModoPagamentoList(QuabeLor.Sige3.Business.Sige3AppBase.Database);
            QuabeLor.Business.Documentos.Tipos.DocumentoPagamentoList l = QuabeLor.Business.Documentos.Tipos.DocumentoPagamentoList.GetByDocumento(doc);
            ModosRecebimento = l.ConvertAll<ModoRecebimento>(p => new ModoRecebimento(p));
        }

        public CabecalhoInfo Cabecalho
        {
            get { return new CabecalhoInfo(Entity); }
            set { }
        }

        public List<Linha> Linhas { get; set; }

        public List<ModoRecebimento> ModosRecebimento { get; set; }
    }
}
