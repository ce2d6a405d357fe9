/*
 * Checks card lookups, photo storage and login on the SIGE3 service for a pupil with one active
 * card and one lost card. It then checks that the service's built-in blank photo is not stored.
 */
using System;
using System.Linq;
using QuabeLor.Business.Utilizadores;
using Xunit;
using static Backend.Tests.Sige3;

namespace Backend.Tests
{
    public class Sige3CardTests
    {
        [Fact]
        public void CardsPhotosAndLogin()
        {
            var ws = Service;
            var processo = 9300L + new Random().Next(1000);
            var ext = Unique("U");
            // Pin is the password for card logins and AcesoWeb for web logins, as the CheckLogin
            // calls below show.
            var u = Insert("tblUtilizador", "Nome, Processo, Tipo, ExternalID, Pin, AcesoWeb", "Rita", processo, 0, ext, "1234", "web1");
            var serial = Unique("SER");
            Insert("tblCartao", "Serial, CardNumber, Estado, refUtilizador, DataAtribuicao", serial, processo, 0, u, DateTime.Now);
            var perdido = Unique("SER");
            // With Estado 2, this second card no longer resolves to its user.
            Insert("tblCartao", "Serial, CardNumber, Estado, refUtilizador", perdido, processo + 1, 2, u);

            Assert.Equal(u, ws.GetUtilizadorBySerial(serial).ID);
            Assert.Null(ws.GetUtilizadorBySerial(perdido));
            // Only the active card has DataAtribuicao set, so only it falls after the cut-off.
            Assert.Contains(ws.SelectCartoesActibuidosAfterDate(DateTime.Now.AddDays(-1)), c => c.Serial == serial);

            Assert.Null(ws.GetImagemUtilizador(serial));
            var foto = new byte[] { 0xFF, 0xD8, 1, 2, 3 };
            // AlterarFoto returns the image row ID in Value, which is compared later with
            // refImagem.
            var r = ws.AlterarFoto(u, foto);
            Assert.True(r.Ok);
            Assert.Equal(foto, ws.GetImagemUtilizador(serial));
            Assert.True(ws.AlterarFotoUtilizadorByExternalID(ext, new byte[] { 9 }).Ok);
            Assert.Equal(new byte[] { 9 }, ws.GetImagemUtilizador(serial));
            Assert.Equal(r.Value, Scalar("SELECT refImagem FROM tblUtilizador WHERE ID = @p0", u));   // the same image row
            Assert.False(ws.AlterarFotoUtilizadorByExternalID("NOPE", foto).Ok);

            Assert.True(ws.CheckLogin(processo.ToString(), "1234", UtilizadorTipos.Cartao).Ok);
            Assert.Equal("Pin errado.", ws.CheckLogin(processo.ToString(), "0000", UtilizadorTipos.Cartao).Message);
            Assert.True(ws.CheckLogin(processo.ToString(), "web1", UtilizadorTipos.Aluno).Ok);
            Assert.Equal("Cartão não existe.", ws.CheckLogin("1", "x", UtilizadorTipos.Cartao).Message);
            // After the failed attempts above, even the correct web password is refused as
            // blocked.
            ws.CheckLogin(processo.ToString(), "errada", UtilizadorTipos.Aluno);
            ws.CheckLogin(processo.ToString(), "errada", UtilizadorTipos.Aluno);
            Assert.Equal("Login bloqueado", ws.CheckLogin(processo.ToString(), "web1", UtilizadorTipos.Aluno).Message);
        }

        [Fact]
        public void TheBlankDefaultPhotoIsIgnored()
        {
            var ws = Service;
            // The blank photo is parsed from the literal compared with stringFoto in the service
            // source, whose path is found relative to the test assembly. Uploading it succeeds
            // with Value 0 instead of an image row ID.
            var blank = System.Runtime.Remoting.Metadata.W3cXsd2001.SoapHexBinary.Parse(
                System.IO.File.ReadAllText(typeof(Sige3CardTests).Assembly.Location.Replace("Backend.Tests.dll", "") + "../../../../../SIGE3WebService/src/SIGE3WebService/SIGE3WebService.asmx.cs")
                .Split(new[] { "stringFoto == \"" }, StringSplitOptions.None)[1].Split('"')[0]).Value;
            var r = ws.AlterarFoto(-1, blank);
            Assert.True(r.Ok);
            Assert.Equal(0, r.Value);
        }
    }
}
