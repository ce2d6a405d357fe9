/*
 * Drives the generated SOAP client against a running web app at SIGE3_URL, using the client's
 * event-based asynchronous calls. Client first replaces the stored web-service password with a
 * fresh one and builds the token from that password, so every client signs with the value just
 * written. Wait blocks until a Completed event delivers its arguments, so the assertions can run
 * on them in order.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Threading;
using Xunit;
using static Backend.Tests.Sige3;

namespace Backend.Tests
{
    /// <summary>The generated client (001) against the running SIGE3 web app (SIGE3_URL).</summary>
    public class Tester2ClientTests
    {
        /// <summary>
        /// Deleting before inserting leaves one row for the password key. With token false, Token
        /// stays null and the server refuses the call.
        /// </summary>
        private static Tester2.S3WS.SIGE3WebService Client(bool token = true)
        {
            var password = Unique("pw");
            Scalar("DELETE FROM tblConfigParam WHERE Chave = 'Sistema.WebServicePasswordEdubox'");
            Insert("tblConfigParam", "Chave, Valor", "Sistema.WebServicePasswordEdubox", password);
            return new Tester2.S3WS.SIGE3WebService
            {
                Url = (Environment.GetEnvironmentVariable("SIGE3_URL") ?? "http://127.0.0.1:8081") + "/SIGE3WebService.asmx",
                Token = token ? SIGE3WebService.AuthenticationManager.GenerateToken("edubox", password, DateTime.Now.Ticks.ToString()) : null
            };
        }

        /// <summary>
        /// start receives a callback that stores the event arguments and signals. If no completion
        /// arrives within 30 seconds, the assertion fails and result stays null.
        /// </summary>
        private static T Wait<T>(Action<Action<T>> start) where T : AsyncCompletedEventArgs
        {
            T result = null;
            var done = new ManualResetEventSlim();
            start(e => { result = e; done.Set(); });
            Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            return result;
        }

        [Fact]
        public void AsynchronousCallsCompleteWithTheirResults()
        {
            var ciclo = Insert("tblTurmaCiclo", "Nome", "2º ciclo");
            var ano = Insert("tblAno", "Nome", "5º ano");
            var u = Insert("tblUtilizador", "Nome", "Rita");
            var escalao = Insert("tblEscalao", "Nome", "A");
            var img = Insert("tblImagem", "Dados", new byte[] { 7, 8 });
            Scalar("UPDATE tblUtilizador SET refImagem = @p0 WHERE ID = @p1", img, u);
            var serial = Unique("S");
            Insert("tblCartao", "Serial, refUtilizador", serial, u);
            var client = Client();

            // The handler is attached before the Async call is started, so a completion that
            // arrives quickly is still seen.
            var ciclos = Wait<Tester2.S3WS.GetAllCicloCompletedEventArgs>(h => { client.GetAllCicloCompleted += (s, e) => h(e); client.GetAllCicloAsync(); });
            Assert.Contains(ciclos.Result, c => c.ID == ciclo);
            var a = Wait<Tester2.S3WS.GetAnoCompletedEventArgs>(h => { client.GetAnoCompleted += (s, e) => h(e); client.GetAnoAsync(ano, "o ano"); });
            Assert.Equal("5º ano", a.Result.Nome);
            // The extra argument given to the Async call comes back unchanged as UserState.
            Assert.Equal("o ano", a.UserState);
            var r = Wait<Tester2.S3WS.SetEscalaoCompletedEventArgs>(h => { client.SetEscalaoCompleted += (s, e) => h(e); client.SetEscalaoAsync(u, escalao); });
            Assert.True(r.Result.Ok);
            // An escalao of -1 still completes without an error. The refusal shows only as Ok
            // being false in the result.
            var refused = Wait<Tester2.S3WS.SetEscalaoCompletedEventArgs>(h => { client.SetEscalaoCompleted += (s, e) => h(e); client.SetEscalaoAsync(u, -1, "x"); });
            Assert.False(refused.Result.Ok);
            // The image bytes stored on the user are fetched by card serial, which links to the
            // user through tblCartao.
            var foto = Wait<Tester2.S3WS.GetImagemUtilizadorCompletedEventArgs>(h => { client.GetImagemUtilizadorCompleted += (s, e) => h(e); client.GetImagemUtilizadorAsync(serial); });
            Assert.Equal(new byte[] { 7, 8 }, foto.Result);
        }

        [Fact]
        public void ACallWithoutTheTokenCompletesWithItsError()
        {
            var client = Client(token: false);
            var e = Wait<Tester2.S3WS.GetAllCicloCompletedEventArgs>(h => { client.GetAllCicloCompleted += (s, x) => h(x); client.GetAllCicloAsync(); });
            // Without a token the call completes with a WebException in Error, and reading Result
            // then throws TargetInvocationException.
            Assert.IsType<System.Net.WebException>(e.Error);
            Assert.Throws<TargetInvocationException>(() => e.Result);
        }
    }
}
