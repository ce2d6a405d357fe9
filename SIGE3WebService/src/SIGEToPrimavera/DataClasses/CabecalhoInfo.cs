/*
 * Exposes a document's header for export as flat properties read straight from the wrapped
 * Documento: the student's process number, document number, date, id and a document-type code.
 * Each setter is empty, so the property stays writable for XML serialization, but values assigned
 * during deserialization are discarded and every read goes back to the entity.
 */
using System;
using SIGEWebService;
using QuabeLor.Business.Documentos;
using QuabeLor.Types.Enums2;
using QuabeLor.Data;

namespace SIGEToPrimavera.DataClasses
{
    public class CabecalhoInfo : EntityWrapper<Documento>
    {
        public CabecalhoInfo()
        {
        }

        public CabecalhoInfo(QuabeLor.Business.Documentos.Documento doc):base(doc)
        {
        }

        public string NumeroAluno
        {
            get
            {
                return Entity.Utilizador.Processo.ToString();
            }
            set
            {
                
            }
        }

        /// <summary>
        /// Maps the document type to the export code, and a debit or credit note whose account is
        /// marked Substituida gets the S variant. Example: NotaCreditoNota on a replaced account
        /// gives COMS, a Fatura always gives COM, and any type not listed falls through to Outro.
        /// </summary>
        public TipoDoc TipoDoc
        {
            get
            {
                switch (Entity.TipoDocumento.Tipo)
                {
                    case TiposDocumento.NotaDebito:
                        if (Entity.Conta.Substituida) return TipoDoc.ADCS;
                        return TipoDoc.ADC;
                    case TiposDocumento.NotaCredito:
                    case TiposDocumento.NotaCreditoNota:
                        if (Entity.Conta.Substituida) return TipoDoc.COMS;
                        return TipoDoc.COM;
                    case TiposDocumento.Fatura: return TipoDoc.COM;
                    case TiposDocumento.RegistoBanco: return TipoDoc.DEV;
                }
                return TipoDoc.Outro;
            }
            set
            {
            }
        }

        public string NumDoc
        {
            get
            {
                return Entity.Num.ToString();
            }
            set
            {
            }
        }

        public DateTime DataDoc
        {
            get
            {
                return Entity.Data;
            }
            set
            {
            }
        }

        public long idMov
        {
            get
            {
                return Entity.DocumentoID;
            }
            set
            {
            }
        }
    }
}
