/*
 * Enums for card states and other stored codes, plus the card entity and a list of cards. A card
 * is found by card number or by serial among rows not marked deleted, and it is tied to a user
 * through refUtilizador. The list selects cards in normal state whose user changed after a given
 * date.
 */
using System;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Data;
using QuabeLor.Data.Sige3;
using QuabeLor.Types.Enums2;

namespace QuabeLor.Types.Enums2
{
    public enum CartaoEstados
    {
        /// <summary>
        /// The list query filters on Estado = 0, so this value is what it treats as a card in use;
        /// renumbering it would change that query's result.
        /// </summary>
        Normal = 0,
        EmPosse = 1,
        Perdido = 2,
        Cancelado = 3
    }

    public enum CartaoTipo
    {
        Default = 0
    }

    public enum Sexos
    {
        Masculino = 0,
        Feminino = 1
    }

    public enum ImageTipos
    {
        Foto = 0,
        Produto = 1
    }

    public enum DiasSemana
    {
        /// <summary>
        /// Sunday 0 to Saturday 6 is also System.DayOfWeek's numbering, so a cast between the two
        /// keeps the day.
        /// </summary>
        Domingo = 0,
        Segunda = 1,
        Terca = 2,
        Quarta = 3,
        Quinta = 4,
        Sexta = 5,
        Sabado = 6
    }
}

namespace QuabeLor.Business.Cartoes
{
    /// <summary>An identification card: tblCartao, assigned to a user by refUtilizador.</summary>
    public class Cartao : DBEntity<Cartao>
    {
        public Cartao(Sige3Database db) : base(db) { }

        public string Serial { get; set; }
        public long CardNumber { get; set; }
        public CartaoEstados Estado { get; set; }
        public long refUtilizador { get; set; }
        public CartaoTipo Tipo { get; set; }
        public long refEstablecimento { get; set; }
        public DateTime DataEmissao { get; set; }
        public DateTime DataAtribuicao { get; set; }
        public DateTime DataValidade { get; set; }

        public bool ValidadeActiva { get; set; }

        public Utilizador GetUtilizador()
        {
            return Utilizador;
        }

        public static Cartao GetByCardNumber(Sige3Database db, long cardNumber)
        {
            return GetWhere<Cartao>(db, "CardNumber = @p0 AND deleted = 0", cardNumber);
        }

        public Utilizador Utilizador
        {
            // Zero means no user, and null is returned without a query. Otherwise the user is read
            // from the database on every access.
            get { return refUtilizador == 0 ? null : Utilizador.GetByID(Database, refUtilizador); }
        }

        /// <summary>Assigns the card to the user.</summary>
        public bool Atribuir(Utilizador u)
        {
            // A null user throws here. The result is Update's, and when it fails the new ID and
            // date still stay on this object.
            refUtilizador = u.ID;
            DataAtribuicao = DateTime.Now;
            return Update();
        }

        public static Cartao GetBySerial(string serial)
        {
            return GetWhere("Serial = @p0 AND deleted = 0", serial);
        }
    }
}

namespace QuabeLor.Business.Cartoes
{
    public class CartaoList : DBEntityList<Cartao>
    {
        public CartaoList(Sige3Database db) : base(db) { }

        /// <summary>The cards in use whose user changed after the date.</summary>
        public void SelectActivosComUtilizadorAtualizadosDepoisDe(DateTime data)
        {
            // The date test is strictly later, so a user changed exactly at the given date is not
            // picked.
            SelectWhere("deleted = 0 AND Estado = 0 AND refUtilizador IN (SELECT ID FROM tblUtilizador WHERE DataActualizacao > @p0)", data);
        }
    }
}
