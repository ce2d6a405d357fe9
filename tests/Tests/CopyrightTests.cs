/*
 * Exercises the licensing code: the activation parameter read from this machine, an activation
 * request built from a usage key and read back, the rejection of keys of the wrong shape, the
 * folding done by Encryption, and reading host details. Each test builds its own key objects, so
 * no test depends on another's state.
 */
using System;
using QuabeLor.Copyright;
using Xunit;

namespace Backend.Tests
{
    public class CopyrightTests
    {
        [Fact]
        public void ActivationRequestCarriesThisMachinesParameterAndNeverPassesTheCheck()
        {
            // The parameter comes from the running machine, so it is checked only by shape: eight
            // characters, none of them NUL.
            var parametro = ChaveActivacao.GetParamentroActivacao();
            Assert.Equal(8, parametro.Length);
            Assert.DoesNotContain('\0', parametro);

            // Even a malformed usage key yields a request, and reading the request back must
            // recover its type and this machine's parameter.
            var pedido = ChaveActivacao.GeneratePedidoActivacao(new ChaveUtilizacao("malformed"));
            var lida = new ChaveActivacao(pedido);

            Assert.True(lida.IsValid());
            Assert.Equal(ChaveActivacao.TiposChave.PedidoActivacao, lida.TipoChave);
            Assert.Equal(parametro, lida.ParametroActivacao);
            Assert.Equal(new DateTime(2000, 1, 1), lida.ValidadeUtilizacao);
            // a request holds no validity: it is no activation key
            Assert.False(lida.Check(parametro, lida.ChaveUtilizacaoID));
        }

        [Theory]
        [InlineData("short")]
        [InlineData("ABCDEFGHIJKLMNOPQRSTUVWXYZ12")]
        public void MalformedActivationKeysAreErrors(string chave)
        {
            // Both keys, one short and one of 28 characters, must set Erro, and Check must fail
            // for them even with this machine's own parameter.
            var c = new ChaveActivacao(chave);
            Assert.True(c.Erro);
            Assert.False(c.Check(ChaveActivacao.GetParamentroActivacao(), 0));
        }

        [Theory]
        [InlineData("short")]
        [InlineData("ABCDEFGHIJKLMNOPQRSTUVWXYZ1234")]
        public void MalformedUsageKeysAreErrorsWithNoSysID(string chave)
        {
            // An invalid usage key leaves SysID as an empty string rather than null, and Check
            // still fails when given an empty SysID.
            var c = new ChaveUtilizacao(chave);
            Assert.False(c.IsValid());
            Assert.Equal("", c.SysID);
            Assert.False(c.Check("", 0, 0));
        }

        [Fact]
        public void EncryptionFoldsTheInputToTheLengthAskedAndRefusesShorterInput()
        {
            // Twelve characters fold into four. The result is the same on every call and changes
            // when only the last input character changes. Input shorter than the length asked for
            // gives an empty string, not an exception.
            var a = Encryption.Encrypt("ABCDEFGHIJKL", 4);
            Assert.Equal(4, a.Length);
            Assert.Equal(a, Encryption.Encrypt("ABCDEFGHIJKL", 4));
            Assert.NotEqual(a, Encryption.Encrypt("ABCDEFGHIJKM", 4));
            Assert.Equal("", Encryption.Encrypt("ABC", 4));
            // ConverteToKey and ConverteToNumber round-trip a small number, here 5.
            Assert.Equal(5, Encryption.ConverteToNumber(Encryption.ConverteToKey(5)));
        }

        [Fact]
        public void SystemInfoReadsThisMachine()
        {
            // LoadInfo reads the live machine, so the results are compared with Environment rather
            // than with fixed values.
            var info = new SystemInfo();
            Assert.True(info.LoadInfo());
            Assert.Equal(Environment.MachineName, info.HostName);
            Assert.False(string.IsNullOrEmpty(info.ProcessorName));
        }
    }
}
