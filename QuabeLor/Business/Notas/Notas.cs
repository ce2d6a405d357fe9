/*
 * Keeps terms and each user's marks and absences per subject, and checks Portuguese tax numbers.
 * NotasPeriodo creates a term by name on first use. NotasUtilizadorList loads a user's school-year
 * marks and finds the entry for one subject and term.
 */
using System;
using System.Linq;
using QuabeLor.Business.Disciplinas;
using QuabeLor.Data;
using QuabeLor.Data.Sige3;
using QuabeLor.Sige3.Business;

namespace QuabeLor.Business.NotasFaltas
{
    /// <summary>A term of the school year: tblNotasPeriodo.</summary>
    public class NotasPeriodo : DBEntity<NotasPeriodo>
    {
        public NotasPeriodo(Sige3Database db) : base(db) { }

        public string Nome { get; set; }

        public static NotasPeriodo GetOrCreateByName(string nome)
        {
            // Returns a matching non-deleted term first; a new one is inserted only when none
            // exists, and null comes back if that insert fails.
            var p = GetWhere("Nome = @p0 AND deleted = 0", nome);
            if (p != null) return p;
            p = new NotasPeriodo(Sige3AppBase.Database) { Nome = nome };
            return p.Insert() > 0 ? p : null;
        }
    }

    /// <summary>A user's mark and absences in a subject and term of a school year: tblNotasUtilizador.</summary>
    public class NotasUtilizador : DBEntity<NotasUtilizador>
    {
        public NotasUtilizador(Sige3Database db) : base(db) { }

        public long refNotasPeriodo { get; set; }
        public long refUtilizadorAnoLectivo { get; set; }
        public long refDisciplina { get; set; }
        public double Nota { get; set; }
        public int FaltasInjustificadas { get; set; }
        public int FaltasJustificadas { get; set; }

        public Disciplina Disciplina
        {
            // Each read queries the database again, so a loop over this property costs one lookup
            // per access.
            get { return Disciplina.GetByID(Database, refDisciplina); }
            // Assigning null stores 0 in refDisciplina.
            set { refDisciplina = value == null ? 0 : value.ID; }
        }
    }

    public class NotasUtilizadorList : DBEntityList<NotasUtilizador>
    {
        public NotasUtilizadorList(Sige3Database db) : base(db) { }

        public void SelectByrefUtilizadorAnoLectivo(long refUtilizadorAnoLectivo)
        {
            SelectWhere("refUtilizadorAnoLectivo = @p0 AND deleted = 0", refUtilizadorAnoLectivo);
        }

        public int IndexOfDisciplinaPeriodo(long disciplinaID, long periodoID)
        {
            // Returns -1 when no loaded entry has both that subject and that term.
            return FindIndex(n => n.refDisciplina == disciplinaID && n.refNotasPeriodo == periodoID);
        }
    }
}

namespace QuabeLor.Utils
{
    public static class Validacao
    {
        /// <summary>A Portuguese tax number: nine digits, a valid first digit and its check digit.</summary>
        public static bool IsValidNIF(string nif)
        {
            if (string.IsNullOrEmpty(nif) || nif.Length != 9 || !nif.All(char.IsDigit)) return false;
            // A valid first digit is 1, 2, 3, 5, 6 or 8, or the number must start with 45, 70, 71,
            // 72, 74, 75, 77 or 79; any other start is rejected before the checksum.
            if ("1235689".IndexOf(nif[0]) < 0 && !nif.StartsWith("45") && !nif.StartsWith("70") && !nif.StartsWith("71")
                && !nif.StartsWith("72") && !nif.StartsWith("74") && !nif.StartsWith("75") && !nif.StartsWith("77") && !nif.StartsWith("79")) return false;
            int soma = 0;
            // The first eight digits are weighted 9 down to 2. For 123456789 the sum is
            // 9+16+21+24+25+24+21+16 = 156.
            for (int i = 0; i < 8; i++) soma += (nif[i] - '0') * (9 - i);
            int check = 11 - soma % 11;
            // Remainders 0 and 1 give 11 and 10, which become check digit 0. For 156 the remainder
            // is 2, so the check is 9, which matches the last digit of 123456789.
            if (check >= 10) check = 0;
            return check == nif[8] - '0';
        }
    }
}
