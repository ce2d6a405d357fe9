/*
 * A picture entity keeps its bytes in a separate ImagemFoto object. The constructor creates that
 * object, and Dados reads and writes through it.
 */
using QuabeLor.Data;
using QuabeLor.Data.Sige3;
using QuabeLor.Types.Enums2;

namespace QuabeLor.Business.Images
{
    /// <summary>A picture (a user's photo, a product's image): tblImagem.</summary>
    public class Imagem : DBEntity<Imagem>
    {
        public Imagem(Sige3Database db) : base(db)
        {
            // Creating the holder here lets Dados be read or set on a new Imagem without a null
            // holder.
            Foto = new ImagemFoto();
        }

        public string Nome { get; set; }
        public ImageTipos Tipo { get; set; }

        public byte[] Dados
        {
            get { return Foto.Foto; }
            set { Foto.Foto = value; }
        }

        public ImagemFoto Foto { get; private set; }

        /// <summary>
        /// This is the same value as ID under another name.
        /// </summary>
        public long ImagemID
        {
            get { return ID; }
        }
    }

    /// <summary>The bytes of a picture.</summary>
    public class ImagemFoto
    {
        public byte[] Foto { get; set; }
    }
}
