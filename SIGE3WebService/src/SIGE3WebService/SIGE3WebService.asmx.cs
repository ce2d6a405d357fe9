/*
 * Exposes a SOAP web service that saves school records (years, subjects, grade levels, timetables,
 * rooms, classes and user photos) and returns PDF reports or summary totals over a date range. On
 * the first construction, a shared application object is started once under a lock; every web
 * method after that relies on the static database and session state it sets up. Save methods log
 * the call, reject null input through LogicalException.CheckNull and hand the work to the data
 * class's InsertOrUpdate. Report methods load a stored report definition by a fixed ID, build its
 * filter parameters from the request and pass both to ExportReportToByteArray, which renders the
 * PDF.
 */
using QuabeLor.Applications;
using QuabeLor.Applications.SIGE3;
using QuabeLor.Business.Images;
using QuabeLor.Business.Relatorios;
using QuabeLor.Business.Relatorios.Enums;
using QuabeLor.Business.Relatorios.Filters;
using QuabeLor.Business.Relatorios.Querys;
using QuabeLor.Data.Reports;
using QuabeLor.Exceptions;
using QuabeLor.WebServices.Inovar;
using QuabeLor.SIGE3.Reports;
using QuabeLor.SIGE3.Reports.Desenhos.Base;
using QuabeLor.SIGE3.Reports.FormFilter;
using Sige3Database = QuabeLor.Data.Sige3.Sige3Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.Services;
using BusinessLayer.ViewModels;
using QuabeLor;
using NLog;
using SIGEWebService.DataClasses;
using QuabeLor.Sige3.Business;
using QuabeLor.Print;
using QuabeLor.Resources;
using QuabeLor.Types.Enums2;
using QuabeLor.Business.Utilizadores;

namespace SIGE3WebService {
	[WebService(Namespace = "http://tempuri.org/")]
	[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
	[System.ComponentModel.ToolboxItem(false)]
	public partial class SIGE3WebService : System.Web.Services.WebService {
		/// <summary>
		/// Per-instance NLog logger for this class.
		/// </summary>
		private Logger Log = LogManager.GetCurrentClassLogger();
		/// <summary>
		/// Shared across all service instances; assigned once in the constructor when the Started
		/// flag is still false.
		/// </summary>
		static private SIGE3WebServiceApp App;

		/// <summary>
		/// Lock object that makes the first-start check and the assignment of App atomic, so
		/// concurrent first requests start the application only once.
		/// </summary>
		static readonly object StartLock = new object();

		/// <summary>
		/// ASP.NET creates a new service instance per request, so this constructor runs often; the
		/// Started check inside the lock limits the startup work to the first call.
		/// </summary>
		public SIGE3WebService() {
			lock (StartLock) {
				if (!Started) {
					Started = true;
					App = new SIGE3WebServiceApp();
					SIGE3WebServiceApp.Run(App);
				}
			}
		}

		/// <summary>
		/// Passes the Novo flag to InsertOrUpdate to choose between insert and update; the Result
		/// carries the outcome and a long value.
		/// </summary>
		[WebMethod]
		public QuabeLor.Result<long> SalvarAno(WSAno ano, bool Novo) {
			MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SalvarAno; ");
			LogicalException.CheckNull(ano, "utilizador");
			return ano.InsertOrUpdate(Novo);
		}

		[WebMethod]
		public QuabeLor.Result<long> SalvarDisciplina(WSDisciplina disciplina, bool Novo) {
			MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SalvarDisciplina; ");
			LogicalException.CheckNull(disciplina, "disciplina");
			return disciplina.InsertOrUpdate(Novo);
		}

		#region Relatorios
		/// <summary>
		/// Renders the stored report 217 as a PDF for the period from inicio to fim, limited to the
		/// chosen families when any match.
		/// </summary>
		[WebMethod]
		public byte[] RelatorioMovimentosPorFamiliaResumo(DateTime inicio, DateTime fim, List<long> familiasids) {
			var relatorio = QuabeLor.Business.Relatorios.Relatorio.GetByID(QuabeLor.Sige3.Business.Sige3AppBase.Database, 217);
			// The report's date-type filter is paired with the period so the report knows which
			// filter the value feeds.
			var filtro = relatorio.Filtros.Find(p => p.Tipo == FiltroTipos.Data);
			var period = new RPTDatePeriod(inicio, fim);
			var filterParams = new FiltrosParametrosList();
			filterParams.Add(new FiltrosParametros(ParamentroTipos.Periodo, new List<object> { period }, filtro));
			// The family filter is found by its Entradas type together with its exact title, so a
			// report with other entry filters still picks the right one.
			var filtroFamilia = relatorio.Filtros.Find(p => p.Tipo == FiltroTipos.Entradas && p.Titulo == "Família");
			// Runs the filter's lookup query and keeps only rows whose first column, read as a
			// long, appears in familiasids; e.g. ids [3, 7] over rows with first columns 3, 5, 7
			// keep two rows, which are passed on as objects.
			var familias = new List<object>(GetList(filtroFamilia).GetAsLista().FindAll(p => familiasids.Contains((long)p[0].Value)).ConvertAll(p => (object)p));
			// When no row matches, no family filter parameter is added, so the report runs with
			// the period filter alone.
			if (familias.Count > 0)
				filterParams.Add(new FiltrosParametros(ParamentroTipos.TabelaUtilizadores, familias, filtroFamilia));
			return ExportReportToByteArray(relatorio, filterParams);
		}

		/// <summary>
		/// Same flow as the family report but for stored report 203, with only the period filter.
		/// </summary>
		[WebMethod]
		public byte[] RelatorioCarregamentosPorFuncionarioResumo(DateTime inicio, DateTime fim) {
			var relatorio = QuabeLor.Business.Relatorios.Relatorio.GetByID(QuabeLor.Sige3.Business.Sige3AppBase.Database, 203);
			var filtro = relatorio.Filtros.Find(p => p.Tipo == FiltroTipos.Data);
			var period = new RPTDatePeriod(inicio, fim);
			var filterParams = new FiltrosParametrosList();
			filterParams.Add(new FiltrosParametros(ParamentroTipos.Periodo, new List<object> { period }, filtro));
			return ExportReportToByteArray(relatorio, filterParams);
		}

		/// <summary>
		/// Same flow for stored report 185, with only the period filter.
		/// </summary>
		[WebMethod]
		public byte[] RelatorioReceitasRefeitorioPorSubsidio(DateTime inicio, DateTime fim) {
			var relatorio = QuabeLor.Business.Relatorios.Relatorio.GetByID(QuabeLor.Sige3.Business.Sige3AppBase.Database, 185);
			var filtro = relatorio.Filtros.Find(p => p.Tipo == FiltroTipos.Data);
			var period = new RPTDatePeriod(inicio, fim);
			var filterParams = new FiltrosParametrosList();
			filterParams.Add(new FiltrosParametros(ParamentroTipos.Periodo, new List<object> { period }, filtro));
			return ExportReportToByteArray(relatorio, filterParams);
		}

		/// <summary>
		/// Unlike the period reports, the date filter here gets a single DateTime value under the
		/// DateTime parameter type.
		/// </summary>
		[WebMethod]
		public byte[] RelatorioResumoPorDia(DateTime dia) {
			var relatorio = QuabeLor.Business.Relatorios.Relatorio.GetByID(QuabeLor.Sige3.Business.Sige3AppBase.Database, 252);
			var filtro = relatorio.Filtros.Find(p => p.Tipo == FiltroTipos.Data);
			var filterParams = new FiltrosParametrosList();
			filterParams.Add(new FiltrosParametros(ParamentroTipos.DateTime, new List<object> { dia }, filtro));
			return ExportReportToByteArray(relatorio, filterParams);
		}
		
		/// <summary>
		/// Fills the Inovar list from the database for the range and returns it as a plain List so
		/// it can be serialized in the SOAP response.
		/// </summary>
		[WebMethod]
		public List<InovarMovimentosPorFamilia> InovarMovimentosPorFamilia(DateTime inicio, DateTime fim) {
			InovarMovimentosPorFamiliaList list = new InovarMovimentosPorFamiliaList();
			list.Select(inicio, fim);
			return list.ConvertAll(p => p);
		}
		
		/// <summary>
		/// Returns 0 when the query gives no rows; otherwise only the Total of the first row is
		/// returned and any further rows are ignored.
		/// </summary>
		[WebMethod]
		public decimal InovarCarregamentosTotal(DateTime inicio, DateTime fim) {
			var list = new InovarCarregamentosPorFuncionarioList();
			list.Select(inicio, fim);
			if (list.Count == 0) return 0;
			return list[0].Total;
		}

		/// <summary>
		/// Returns the first row of the query, or null when it gives none.
		/// </summary>
		[WebMethod]
		public InovarReceitasRefeitorioPorSubsidio InovarReceitasRefeitorioTotal(DateTime inicio, DateTime fim) {
			var list = new InovarReceitasRefeitorioPorSubsidioList();
			list.Select(inicio, fim);
			return list.FirstOrDefault();
		}

		/// <summary>
		/// Loads the SQL text of the filter's lookup query and fills in its placeholders before
		/// running it; it returns null when the filter has no query reference (0) or the query ID
		/// is not found.
		/// </summary>
		private ReportList GetList(Filtro filtro) {
			string sSQL = "";
			if (filtro.refFiltroQuery == 0) return null;
			var q = Query.GetByID(QuabeLor.Sige3.Business.Sige3AppBase.Database, filtro.refFiltroQuery);
			if (q == null) return null;
			sSQL = q.QuerySQL;
			// Placeholders are replaced by plain text substitution, so each tag in the stored SQL
			// must match exactly, e.g. <#0?Operador#> becomes the current operator ID.
			sSQL = sSQL.Replace("<#0?Operador#>", MioApplicationBase.GetOperadorID().ToString());
			sSQL = sSQL.Replace("<#0?AnoLetivo#>", MioApplicationBase.AnoLectivoReports.ToString());
			// Makes sure a current entity is set before EntidadeActual.ID is read on the next
			// line.
			QuabeLor.Sige3.Business.Sige3AppBase.SetEntidadeIfNull();
			sSQL = sSQL.Replace("<#0?Entidade#>", QuabeLor.Sige3.Business.Sige3AppBase.Database.EntidadeActual.ID.ToString());
			return QuabeLor.Sige3.Business.Sige3AppBase.Database.MioDatabase.ExecuteSelect(sSQL);
		}
		/// <summary>
		/// Renders the report with the given filters to PDF bytes in memory, using default printer
		/// settings, so nothing is sent to a printer.
		/// </summary>
		private byte[] ExportReportToByteArray(QuabeLor.Business.Relatorios.Relatorio rel, FiltrosParametrosList filters) {
			ReportSettings settings = new ReportSettings(new PrinterSettings(), true, "Visualizar", Resources.GetIcon("find"), SettingsTipos.Normal);
			RelatorioPrintBase print = new RelatorioPrintBase(settings, rel);
			return print.PrintPDFToByteArray(filters, null);
		}
		#endregion

		/// <summary>
		/// Stores the uploaded image as the user's photo, creating the image record when the user
		/// has none, and returns the image reference.
		/// </summary>
		[WebMethod]
		public QuabeLor.Result<long> AlterarFoto(long UtilizadorID, Byte[] foto) {
			MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; AlterarFotoUtilizadorByExternalID; " + UtilizadorID.ToString() + ", " + foto?.ToString());
			// The bytes are turned into an upper-case hex string only so they can be compared with
			// the fixed sequence below.
			var stringHex = new System.Runtime.Remoting.Metadata.W3cXsd2001.SoapHexBinary(foto);
			var stringFoto = stringHex.ToString().ToUpper();
			// If the upload matches this exact byte sequence, the call reports success with value
			// 0 and leaves the user's photo unchanged.
			if (stringFoto == "FFD8FFE000104A46494600010101006000600000FFE100224578696600004D4D002A00000008000101120003000000010001000000000000FFDB0043000201010201010202020202020202030503030303030604040305070607070706070708090B0908080A0807070A0D0A0A0B0C0C0C0C07090E0F0D0C0E0B0C0C0CFFDB004301020202030303060303060C0807080C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0C0CFFC00011080041003203012200021101031101FFC4001F0000010501010101010100000000000000000102030405060708090A0BFFC400B5100002010303020403050504040000017D01020300041105122131410613516107227114328191A1082342B1C11552D1F02433627282090A161718191A25262728292A3435363738393A434445464748494A535455565758595A636465666768696A737475767778797A838485868788898A92939495969798999AA2A3A4A5A6A7A8A9AAB2B3B4B5B6B7B8B9BAC2C3C4C5C6C7C8C9CAD2D3D4D5D6D7D8D9DAE1E2E3E4E5E6E7E8E9EAF1F2F3F4F5F6F7F8F9FAFFC4001F0100030101010101010101010000000000000102030405060708090A0BFFC400B51100020102040403040705040400010277000102031104052131061241510761711322328108144291A1B1C109233352F0156272D10A162434E125F11718191A262728292A35363738393A434445464748494A535455565758595A636465666768696A737475767778797A82838485868788898A92939495969798999AA2A3A4A5A6A7A8A9AAB2B3B4B5B6B7B8B9BAC2C3C4C5C6C7C8C9CAD2D3D4D5D6D7D8D9DAE2E3E4E5E6E7E8E9EAF2F3F4F5F6F7F8F9FAFFDA000C03010002110311003F00FE7FE8A28A0028A28A0028A28A0028A28A002BD9BF60AD13E19788BF696D2ECFE2D5F697A7F8567B0D444126AEF7B1E8EDAA7D8A73A726A3258FFA5C762D782DD667B7C48B1B310C9CBAF8CD769F037E34DD7C09F1D0D72DFC3FE0EF1386B596CE6D3BC4DA1DBEAF613C722ED3FBB9549490705658CA48847CAC3241A8BB09EDA1FA09E12FD88BC37E13F0D7C72D7FC73F04FF0067EF0CEB5A15CF821BC336FAEF8FB5D6F03CFA76A76DAB34B7DA6EA169AB799749746CE0910BDDCEA8639D06C2AC8BC1DCFEC61F0F7E327FC12A752F1DF86BC23A7689F1823F11789FC5513E93AA5EDC585C787B489F4B86EF4BB686E2E24DCB047ABA5DA4CC6498C1A7DC79923921ABC893FE0ABBF117508BC4D61AF681F0DFC53E1AF1243A45A2786F53F0E47FD8DA2DBE95F6BFB0C1636F0B462DE38FEDD7448524C8D3C8EE5DDD99B1BE177FC14CFE277C11F1A78075BF0837873C3F27C32D7F5EF10F87ED2D74A46B4B493598A186FADDA372C1ED9A1852258D89DA85864E735314EFAEDAFF00C0FF0083FE4377E9E5F96BFD7CF73D3FFE0A6BFB23FC3CFD94FF0066EF843A5F86F48F2FE21687E21F11783BE21EB5FDA13DC2EB1AC58D87876F2E205899CC312D8DDEAB7B600C289E60B3DEC5CB035F155773E39FDA1BC4FF00123E1568BE10D6AFBFB434ED0F5FD5FC4D15C4C0BDE4F7DAA476297724B2924C9B869F6E46790C5CE4EEE386AA93BFF5F7FE228E8AC14514548C2BECAF87FF00B08E87ABFF00C13334BF8C76FF000A7E3B7C4CD6B53BEF135A6A7AA7853528E1F0FF008221D36DECA482EF508C69374CD137DAA591F75CDB8296AF865E5D7E35AF49F1DFED1B79E3AFD983E1E7C31974BB5B7B2F87BABEB7ABDBDF23B19AF1B531601D1D4F0047F604DA4727CC6CF414FC80FACACFFE09C9F07DBF6BB5FD9566BCF888DF1D9AD4694DE2E4D5ECD7C2B0F898DAFDA0E9DFD986CBED2D68B2FF00A19BBFB6062FFBF106CFDD1E1EEBE07FC03D6BF60DD0FE2368BE01F8CCDE32F13F8B2FBC05636D3FC48D324B18751874EB3B88AF5A3FEC247921696F0036FE6A3058F1E7E5B72C7A87FC158E4BDF16FF00C2C65F84FE0CB7F8F8FA20D164F8851EA1A807693EC1F603AA8D3FCEFB32EA860E4CE079425266100970E3C32E7F695D425FD92B47F84F1E9D6F0D9E8DE32BCF1945A9A4AE2E4CD7165696862C7DD0AA2D15830E72E7B014D75BF97E7AFE01AE8D79FE5A7E363E9FF10FEC29F03F51FDA2FE277ECF1E1CB9F8AEDF16BE1BE97E2010F8B2EF50D3E4F0FF0088358D06CEE2EEFED3FB2C5B24F696D28B2BC8A1B837D3B65617784091962F852BEB2F1DFF00C15157C5B7DE34F18E9FF097C0FE1FF8D5F122C2FF004DF12F8EED6E2F2469D7508A58352B9B5B092436D6B77790CD2A4B2A8651E7CE61480BA94F936A354F5FE9FF00562B4B7F5E5FF0428A28A6485145140051451400514514005145140051451400514514005145140051451401FFD9")
				return QuabeLor.Result<long>.NewOk(0);
			// An unknown user ID raises an exception instead of returning a failed Result.
			var utilizador = QuabeLor.Business.Utilizadores.Utilizador.GetByID(UtilizadorID);
			if (utilizador == null)
				throw new Exception("Não exsite o utilizador com o ID:" + UtilizadorID);

			// A user without an image gets a new Imagem bound to the Sige3 database; its ImagemID
			// stays 0 until it is inserted below.
			if (utilizador.Imagem == null) {
				utilizador.Imagem = new Imagem(QuabeLor.Sige3.Business.Sige3AppBase.Database);
			}
			utilizador.Imagem.Foto.Foto = foto;
			// The image name is taken from the user's Processo value.
			utilizador.Imagem.Nome = utilizador.Processo.ToString();
			utilizador.Imagem.Tipo = QuabeLor.Types.Enums2.ImageTipos.Foto;
			// Only a new image is inserted; the returned ID goes into refImagem before
			// utilizador.Update runs, so the user row is saved pointing at the new image.
			if (utilizador.Imagem.ImagemID == 0) {
				utilizador.refImagem = utilizador.Imagem.Insert();
			}
			// Runs for new and existing images alike, saving the photo bytes and fields set above.
			utilizador.Imagem.Update();
			utilizador.Update();
			// Records that the user's photo in tblImagem was changed.
			RegistoAcessoInformacaoHelper.Log(UtilizadorID.ToString(), "Alterar Foto", "tblImagem");
			return QuabeLor.Result<long>.NewOk(utilizador.refImagem);
		}

		/// <summary>
		/// Same save flow as the other Salvar methods; Novo picks insert or update.
		/// </summary>
		[WebMethod]
		public QuabeLor.Result<long> SalvarEscalao(WSEscalao escalao, bool Novo) {
			MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SalvarEscalao; ");
			LogicalException.CheckNull(escalao, "escalao");
			return escalao.InsertOrUpdate(Novo);
		}

		/// <summary>
		/// Wraps the save with start and end log entries keyed by the timetable's ExternalID.
		/// </summary>
		[WebMethod]
		public QuabeLor.Result<long> SalvarHorario(WSHorario horario, bool Novo) {
			MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SalvarHorario; ");
			LogicalException.CheckNull(horario, "horario");
			WriteLog("SalvarHorario" + horario.ExternalID);
			var result = horario.InsertOrUpdate(Novo);
			WriteLog("SalvarHorario END" + horario.ExternalID);
			return result;
		}

		/// <summary>
		/// Saves a timetable, a room, the link between them and the teacher assignment in that
		/// order, stopping at the first failed Result and returning it.
		/// </summary>
		[WebMethod]
		public QuabeLor.Result<long> SalvarHorarioSalaProfessor(WSHorario horario, QuabeLor.WebServices.DataClasses.WSSala sala, string ProfessorExternalID) {
			MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SalvarHorarioSalaProfessor; ");
			// The null-conditional reads let these log lines run before the null checks without
			// throwing.
			WriteLog("SalvarHorarioSalaProfessor " + horario?.ExternalID);
			WriteLog("Professor " + ProfessorExternalID);
			WriteLog("Sala " + sala?.ExternalID);
			LogicalException.CheckNull(horario, "horario");
			LogicalException.CheckNull(sala, "sala");
			// Insert or update is decided by looking up the existing timetable by ExternalID, not
			// by the caller; when found, its ID is copied into the incoming object so the update
			// hits that row.
			var h = QuabeLor.Business.Utilizadores.Horarios.Horario.GetByExternalID(horario.ExternalID);
			bool Novo = true;
			if (h != null && h.ID > 0) {
				horario.ID = h.ID;
				Novo = false;
			}
			QuabeLor.Result<long> result = horario.InsertOrUpdate(Novo);
			WriteLog("SalvarHorarioSalaProfessor: horario " + horario.ID + " | " + result.Message + "|" + result.Ok);
			if (result.NotOk)
				return result;
			// The room goes through the same lookup by ExternalID to choose between insert and
			// update.
			var s = QuabeLor.Business.Salas.Sala.GetByExternalID(sala.ExternalID);
			Novo = true;
			if (s != null && s.ID > 0) {
				sala.ID = s.ID;
				Novo = false;
				WriteLog("Sala existe");
			}
			result = sala.InsertOrUpdate(Novo);
			WriteLog("SalvarHorarioSalaProfessor: sala " + sala.ID + " | " + result.Message + "|" + result.Ok);
			if (result.NotOk)
				return result;
			// Links the timetable and room by their IDs, which InsertOrUpdate has set on the
			// incoming objects.
			result = QuabeLor.Business.Utilizadores.Horarios.HorarioSala.SetByHorarioSala(horario.ID, sala.ID);
			WriteLog("SalvarHorarioSalaProfessor: HorarioSala " + horario.ID + "|" + sala.ID + " | " + result.Message + "|" + result.Ok);
			if (result.NotOk)
				return result;
			// The Value of the timetable-room link result is used as that link's ID when assigning
			// the teacher by ExternalID.
			result = QuabeLor.Business.Utilizadores.Horarios.HorarioSalaProfessor.SetByHorarioSalaProfessor(result.Value, ProfessorExternalID);
			WriteLog("SalvarHorarioSalaProfessor: HorarioSalaProfessor " + result.Value + "|" + ProfessorExternalID + " | " + result.Message + "|" + result.Ok);
			if (result.NotOk)
				return result;
			WriteLog("SalvarHorarioSalaProfessor END" + horario.ExternalID);
			return result;
		}

		/// <summary>
		/// Logs every argument, with the subject and room serialized to JSON, then hands the bulk
		/// save for the externalids list to WSUtilizador.SalvarBySalaProcessorLista.
		/// </summary>
		[WebMethod]
		public QuabeLor.Result<bool> SalvarListaHorarioSalaProfessor(WSDisciplina disciplina, DateTime datai, DateTime dataf, DiasSemana dia, QuabeLor.WebServices.DataClasses.WSSala sala, string ProfessorExternalID, List<string> externalids) {
			var json = Newtonsoft.Json.JsonConvert.SerializeObject(disciplina);
			var jsonSala = Newtonsoft.Json.JsonConvert.SerializeObject(sala);
			var listaExternalIds = String.Join(", ", externalids.ToArray());
			MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SalvarListaHorarioSalaProfessor; Disciplina: " + json + "; Data Início " + datai + "; Data Fim " + dataf + "; Dia " + dia + "; Sala: " + jsonSala + "; Professor ExternalID: " + ProfessorExternalID + "; ExternalIDs : " + listaExternalIds + "; ");
			LogicalException.CheckNull(disciplina, "disciplina");
			LogicalException.CheckNull(sala, "sala");
			return WSUtilizador.SalvarBySalaProcessorLista(disciplina, datai, dataf, dia, sala, ProfessorExternalID, externalids);
		}
		
		/// <summary>
		/// Save flow for a class, where logging is wrapped in try/catch.
		/// </summary>
		[WebMethod]
		public QuabeLor.Result<long> SalvarTurma(WSTurma turma, bool Novo) {
			// A failure while serializing or writing the log is only logged, so it never stops the
			// class from being saved.
			try {
				var json = Newtonsoft.Json.JsonConvert.SerializeObject(turma);
				MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SalvarTurma: " + json);
			}
			catch (Exception e) {
				MioApplicationBase.Log(e);
			}
			LogicalException.CheckNull(turma, "Turma");
			return turma.InsertOrUpdate(Novo);
		}
	}
}
