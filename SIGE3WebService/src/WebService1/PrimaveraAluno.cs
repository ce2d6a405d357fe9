/*
 * Describes a student record for export using fixed placeholder values. Most properties have only
 * an empty setter, and those with a getter return constants such as the NI text, -1 or an empty
 * string. CDU_AnoLectivo is the only getter that reads data. Because every setter discards its
 * value, nothing assigned to an instance is kept.
 */
using System;
using SIGEWebService;
using QuabeLor.Business.Utilizadores;
using NotasFaltas = QuabeLor.Business.NotasFaltas;

namespace WebService1
{
    public class PrimaveraAluno :UpdatableEntity<Utilizador>
    {
        /// <summary>
        /// Placeholder text returned by Web, NIB, CDU_Pai, CDU_Mae, CDU_RespCobranca,
        /// CDU_TipoContrato and CDU_Matricula.
        /// </summary>
        public const string NI = "Informacao não disponível";

        /// <summary>
        /// Set-only property: it has no getter, so nothing can be read back, and the assigned value
        /// is discarded.
        /// </summary>
        public string Numero
        {
            set
            {
            }
        }

        public string NIF
        {
            set
            {
            }
        }

        public string Pais
        {
            set
            {
            }
        }

        /// <summary>
        /// Always reports Cliente, whatever the underlying user is.
        /// </summary>
        public AlunoTipo Tipo
        {
            get
            {
                return AlunoTipo.Cliente ;
            }
            set
            {

            }
        }

        public string Nome
        {
            set
            {
            }
        }

        public string Morada1
        {
            set
            {
            }
        }

        public string Morada2
        {
            set
            {
            }
        }

        public string CodPostal
        {
            set
            {
            }
        }

        public string Localidade
        {
            set
            {
            }
        }

        public string Telefone
        {
            set
            {
            }
        }

        /// <summary>
        /// Returns an empty string, unlike the other fixed getters, which return NI.
        /// </summary>
        public string Fax
        {
            get
            {
                return "";
            }
            
            set
            {
            }
        }

        public string Email
        {
            set
            {
            }
        }


        public string Web
        {
            get
            {
                return NI;
            }
            set
            {
            }
        }

        public string NIB
        {
            get
            {
                return NI;
            }
            set
            {
            }
        }

        public string ContaCBL
        {
            set
            {
            }
        }

        public DateTime CDU_DataNasc
        {
            set
            {
            }
        }

        /// <summary>
        /// Returns -1 for every instance; assigned values are dropped.
        /// </summary>
        public int CDU_Irmao
        {
            get
            {
                return -1;
            }
            set
            {
            }
        }

        public string CDU_Pai
        {
            get
            {
                return NI;
            }
            set
            {
            }
        }

        public string CDU_Mae
        {
            get
            {
                return NI;
            }
            set
            {
            }
        }


        public string CDU_RespCobranca
        {
            get
            {
                return NI;
            }
            set
            {
            }
        }

        /// <summary>
        /// Looks up the active school year on each read, so two reads can differ if the active year
        /// changes; when no year is active the result is an empty string rather than null.
        /// </summary>
        public string CDU_AnoLectivo
        {
            get
            {
                NotasFaltas.AnoLectivo a = NotasFaltas.AnoLectivo.GetActivo();
                return a == null ? "" : a.Nome;
            }
            set
            {

            }
        }

        public string CDU_Turma
        {
            set
            {
            }
        }



        public string CDU_TipoContrato
        {
            get
            {
                return NI;
            }
            set
            {
            }
        }

        public string CDU_Matricula
        {
            get
            {
                return NI;
            }
            set
            {
            }
        }
    }
}
