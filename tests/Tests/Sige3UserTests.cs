/*
 * Checks how the web service saves users and groups. A student saved by ExternalID can later be
 * renamed under the same ID, but a save that changes the user's type is refused. Groups are found
 * again by ExternalID. A user's ExternalID is rekeyed by process number, either alone or together
 * with a type.
 */
using System;
using System.Collections.Generic;
using QuabeLor.Business.Utilizadores;
using SIGEWebService.DataClasses;
using Xunit;
using static Backend.Tests.Sige3;

namespace Backend.Tests
{
    public class Sige3UserTests
    {
        [Fact]
        public void SaveAUserAndRefuseAChangeOfType()
        {
            var ws = Service;
            var ext = Unique("U");
            var r = ws.SalvarUtilzador(new WSUtilizador { Nome = "Bruno", Processo = 9001, Tipo = UtilizadorTipos.Aluno, ExternalID = ext, AcessoEscolar = true }, true);
            Assert.True(r.Ok, r.Message);
            // AcessoEscolar ends up as UsaAcessoEscolar on the user's school-year row. The newest
            // access-log entry names the saved user as "Utilizador:" followed by the ID returned
            // in r.Value.
            Assert.Equal(true, Scalar("SELECT UsaAcessoEscolar FROM tblUtilizadorAnoLectivo WHERE refUtilizador = @p0", r.Value));
            Assert.Equal("Utilizador:" + r.Value, Scalar("SELECT Registo FROM tblRegistoAcessoInformacao ORDER BY ID DESC LIMIT 1"));

            // Same ExternalID, but with type Funcionario instead of Aluno: the service refuses
            // with a message instead of changing the stored type.
            var other = ws.SalvarUtilzador(new WSUtilizador { Nome = "Bruno", ExternalID = ext, Tipo = UtilizadorTipos.Funcionario }, false);
            Assert.False(other.Ok);
            Assert.Equal("Alteração do tipo de utilizador não é permitida", other.Message);

            // Same key and type with a new name returns the same ID and overwrites Nome on the
            // existing row.
            var renamed = ws.SalvarUtilzador(new WSUtilizador { Nome = "Bruno Silva", Processo = 9001, ExternalID = ext, Tipo = UtilizadorTipos.Aluno }, false);
            Assert.Equal(r.Value, renamed.Value);
            Assert.Equal("Bruno Silva", Scalar("SELECT Nome FROM tblUtilizador WHERE ID = @p0", r.Value));
            // A null group is reported by throwing LogicalException, unlike the Ok/Message results
            // used by the other calls.
            Assert.Throws<QuabeLor.Exceptions.LogicalException>(() => ws.SalvarGrupo(null, true));
        }

        [Fact]
        public void GroupsAreSavedByIdAndByExternalID()
        {
            var ws = Service;
            var ext = Unique("G");
            var r = ws.SalvarGrupo(new SIGE3WebService.DataClasses.WSUtilizadorGrupo { Nome = "Professores", ExternalID = ext }, true);
            Assert.True(r.Ok);
            // Saving by ExternalID updates the group created above, keeping its ID and changing
            // its name. A key not seen before creates a row with a different ID.
            var again = ws.SalvarUtilizadorGrupoByExternalID(new SIGE3WebService.DataClasses.WSUtilizadorGrupo { Nome = "Professores de Ciências", ExternalID = ext });
            Assert.Equal(r.Value, again.Value);
            Assert.Equal("Professores de Ciências", ws.GetUtilizadorGrupoByExternalID(ext).Nome);
            var novo = ws.SalvarUtilizadorGrupoByExternalID(new SIGE3WebService.DataClasses.WSUtilizadorGrupo { Nome = "Outro", ExternalID = Unique("G") });
            Assert.NotEqual(r.Value, novo.Value);
            // A group with the negative ID -5 and no ExternalID is refused.
            Assert.False(ws.SalvarUtilizadorGrupo(new SIGE3WebService.DataClasses.WSUtilizadorGrupo { ID = -5, Nome = "x" }, false).Ok);
        }

        [Fact]
        public void TheUsersKeyIsChangedByProcessNumberAndType()
        {
            var ws = Service;
            var id = Insert("tblUtilizador", "Nome, Processo, Tipo, ExternalID", "Luís", 9100L, (int)UtilizadorTipos.Funcionario, "OLD");
            // The call still returns true even though it changes nothing, because the inserted
            // user is a Funcionario. The typed variant below matches that user and replaces OLD
            // with NEW.
            Assert.True(ws.ActualizarChaveUtilizador(9100, "NEW"));           // no student with that number: nothing to do
            Assert.Equal("OLD", Scalar("SELECT ExternalID FROM tblUtilizador WHERE ID = @p0", id));
            Assert.True(ws.ActualizarChaveUtilizadorTipo(9100, "NEW", UtilizadorTipos.Funcionario));
            Assert.Equal("NEW", Scalar("SELECT ExternalID FROM tblUtilizador WHERE ID = @p0", id));
        }
    }
}
