-- The school system's database: tables named after their entities, columns after their properties,
-- and the functions the code calls by name.

-- Database version, read by the update client through corVersao_LoadLast (column 3 the version,
-- column 2 the revision).
CREATE TABLE corVersao (
    ID serial PRIMARY KEY,
    Data timestamp NOT NULL DEFAULT now(),
    Revisao varchar(20) NOT NULL,
    Versao varchar(20) NOT NULL
);

CREATE FUNCTION corVersao_LoadLast() RETURNS SETOF corVersao AS $$
    SELECT * FROM corVersao ORDER BY ID DESC LIMIT 1
$$ LANGUAGE sql;
CREATE TABLE tblAcesso (
    ID bigserial PRIMARY KEY,
    refUtilizador bigint NOT NULL DEFAULT 0,
    refSala bigint NOT NULL DEFAULT 0,
    refPosto bigint NOT NULL DEFAULT 0,
    refZona bigint NOT NULL DEFAULT 0,
    Data timestamp,
    Entrada boolean NOT NULL DEFAULT false,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblAcessoPortalInvalido (
    ID bigserial PRIMARY KEY,
    IP text,
    Utilizador text,
    Data timestamp,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblActividade (
    ID bigserial PRIMARY KEY,
    Nome text,
    Descricao text,
    ExternalID text,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblActividadeNivel (
    ID bigserial PRIMARY KEY,
    refActividade bigint NOT NULL DEFAULT 0,
    Nome text,
    ExternalID text,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblActividadeTurma (
    ID bigserial PRIMARY KEY,
    refActividade bigint NOT NULL DEFAULT 0,
    refActividadeNivel bigint NOT NULL DEFAULT 0,
    Nome text,
    Vagas integer NOT NULL DEFAULT 0,
    ExternalID text,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblActividadeTurmaHorario (
    ID bigserial PRIMARY KEY,
    refActividadeTurma bigint NOT NULL DEFAULT 0,
    DiaSemana integer NOT NULL DEFAULT 0,
    HoraInicio timestamp,
    HoraFim timestamp,
    ExternalID text,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblAno (
    ID bigserial PRIMARY KEY,
    Nome text,
    ExternalID text,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblAnoLectivo (
    ID bigserial PRIMARY KEY,
    Nome text,
    DataInicio timestamp,
    DataFim timestamp,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblArmazem (
    ID bigserial PRIMARY KEY,
    Nome text,
    ExternalID text,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblCartao (
    ID bigserial PRIMARY KEY,
    Serial text,
    CardNumber bigint NOT NULL DEFAULT 0,
    Estado integer NOT NULL DEFAULT 0,
    refUtilizador bigint NOT NULL DEFAULT 0,
    Tipo integer NOT NULL DEFAULT 0,
    refEstablecimento bigint NOT NULL DEFAULT 0,
    DataEmissao timestamp,
    DataAtribuicao timestamp,
    DataValidade timestamp,
    ValidadeActiva boolean NOT NULL DEFAULT false,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblCentroCusto (
    ID bigserial PRIMARY KEY,
    Codigo text,
    Descricao text,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblCondicaoPagamento (
    ID bigserial PRIMARY KEY,
    Codigo text,
    Nome text,
    Dias integer NOT NULL DEFAULT 0,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblConfigParam (
    ID bigserial PRIMARY KEY,
    Chave text,
    Valor text,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE corPosto (
    ID bigserial PRIMARY KEY,
    Codigo text,
    Nome text,
    refLocal bigint NOT NULL DEFAULT 0,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblEscalao (
    ID bigserial PRIMARY KEY,
    Nome text,
    Descricao text,
    ExternalID text,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblDisciplina (
    ID bigserial PRIMARY KEY,
    Nome text,
    Abreviatura text,
    CorFundo integer NOT NULL DEFAULT 0,
    CorTexto integer NOT NULL DEFAULT 0,
    ExternalID text,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblDocumento (
    ID bigserial PRIMARY KEY,
    Tipo integer NOT NULL DEFAULT 0,
    Serie text,
    Num bigint NOT NULL DEFAULT 0,
    Data timestamp,
    refUtilizador bigint NOT NULL DEFAULT 0,
    refPosto bigint NOT NULL DEFAULT 0,
    refOperador bigint NOT NULL DEFAULT 0,
    refTerceiro bigint NOT NULL DEFAULT 0,
    refConta bigint NOT NULL DEFAULT 0,
    refTipoDocumento bigint NOT NULL DEFAULT 0,
    DataEnvio timestamp,
    DataEnvioPrimavera timestamp,
    Subsidiado boolean NOT NULL DEFAULT false,
    Total numeric(18,4) NOT NULL DEFAULT 0,
    Descricao text,
    refSerie bigint NOT NULL DEFAULT 0,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblDocumentoAPI (
    ID bigserial PRIMARY KEY,
    TransactionID text,
    refDocumento bigint NOT NULL DEFAULT 0,
    Data timestamp,
    Telemovel text,
    Identificador text,
    refUtilizador bigint NOT NULL DEFAULT 0,
    Valor integer NOT NULL DEFAULT 0,
    Tipo integer NOT NULL DEFAULT 0,
    Provider integer NOT NULL DEFAULT 0,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblDocumentoLinha (
    ID bigserial PRIMARY KEY,
    refDocumento bigint NOT NULL DEFAULT 0,
    refProduto bigint NOT NULL DEFAULT 0,
    Descricao text,
    Quant numeric(18,4) NOT NULL DEFAULT 0,
    PrecoUnitario numeric(18,4) NOT NULL DEFAULT 0,
    Total numeric(18,4) NOT NULL DEFAULT 0,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblDocumentoPagamento (
    ID bigserial PRIMARY KEY,
    refDocumento bigint NOT NULL DEFAULT 0,
    refModoPagamento bigint NOT NULL DEFAULT 0,
    Total numeric(18,4) NOT NULL DEFAULT 0,
    NumeroCheque text,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblEmenta (
    ID bigserial PRIMARY KEY,
    Data timestamp,
    refPeriodo bigint NOT NULL DEFAULT 0,
    refRefeitorio bigint NOT NULL DEFAULT 0,
    Sopa text,
    Prato text,
    Sobremesa text,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblEstablecimento (
    ID bigserial PRIMARY KEY,
    Nome text,
    IDMISI integer NOT NULL DEFAULT 0,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblFamilia (
    ID bigserial PRIMARY KEY,
    Codigo text,
    Nome text,
    ExternalID text,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblFechoCaixa (
    ID bigserial PRIMARY KEY,
    refPosto bigint NOT NULL DEFAULT 0,
    Data timestamp,
    TotalNumerario numeric(18,4) NOT NULL DEFAULT 0,
    TotalCarregamentos numeric(18,4) NOT NULL DEFAULT 0,
    TotalVendas numeric(18,4) NOT NULL DEFAULT 0,
    Operador text,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblFiltro (
    ID bigserial PRIMARY KEY,
    refRelatorio bigint NOT NULL DEFAULT 0,
    Tipo integer NOT NULL DEFAULT 0,
    Titulo text,
    refFiltroQuery bigint NOT NULL DEFAULT 0,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblHorario (
    ID bigserial PRIMARY KEY,
    refTurma bigint NOT NULL DEFAULT 0,
    refDisciplina bigint NOT NULL DEFAULT 0,
    DiaSemana integer NOT NULL DEFAULT 0,
    HoraInicio timestamp,
    HoraFim timestamp,
    DataInicio timestamp,
    DataFim timestamp,
    ExternalID text,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblHorarioSala (
    ID bigserial PRIMARY KEY,
    refHorario bigint NOT NULL DEFAULT 0,
    refSala bigint NOT NULL DEFAULT 0,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblHorarioSalaProfessor (
    ID bigserial PRIMARY KEY,
    refHorarioSala bigint NOT NULL DEFAULT 0,
    refProfessor bigint NOT NULL DEFAULT 0,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblImagem (
    ID bigserial PRIMARY KEY,
    Nome text,
    Tipo integer NOT NULL DEFAULT 0,
    Dados bytea,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblIva (
    ID bigserial PRIMARY KEY,
    Codigo text,
    Taxa numeric(18,4) NOT NULL DEFAULT 0,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblModoPagamento (
    ID bigserial PRIMARY KEY,
    Codigo text,
    Nome text,
    TipoEnum integer NOT NULL DEFAULT 0,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblNotasPeriodo (
    ID bigserial PRIMARY KEY,
    Nome text,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblNotasUtilizador (
    ID bigserial PRIMARY KEY,
    refNotasPeriodo bigint NOT NULL DEFAULT 0,
    refUtilizadorAnoLectivo bigint NOT NULL DEFAULT 0,
    refDisciplina bigint NOT NULL DEFAULT 0,
    Nota double precision NOT NULL DEFAULT 0,
    FaltasInjustificadas integer NOT NULL DEFAULT 0,
    FaltasJustificadas integer NOT NULL DEFAULT 0,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblPeriodo (
    ID bigserial PRIMARY KEY,
    Nome text,
    HoraInicio timestamp,
    HoraFim timestamp,
    ExternalID text,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblPlano (
    ID bigserial PRIMARY KEY,
    Data timestamp,
    Descricao text,
    Igonar boolean NOT NULL DEFAULT false,
    IsSaldoInicial boolean NOT NULL DEFAULT false,
    Mes integer NOT NULL DEFAULT 0,
    PC text,
    refDocumento bigint NOT NULL DEFAULT 0,
    refFechoCaixa bigint NOT NULL DEFAULT 0,
    refPlano bigint NOT NULL DEFAULT 0,
    UPD timestamp,
    USR text,
    Valor numeric(18,4) NOT NULL DEFAULT 0,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblProduto (
    ID bigserial PRIMARY KEY,
    Codigo text,
    Descricao text,
    PrecoBase numeric(18,4) NOT NULL DEFAULT 0,
    refFamilia bigint NOT NULL DEFAULT 0,
    refProdutoGrupo bigint NOT NULL DEFAULT 0,
    refSectorIRS bigint NOT NULL DEFAULT 0,
    refImagem bigint NOT NULL DEFAULT 0,
    PrecoUltimaEntrada numeric(18,4) NOT NULL DEFAULT 0,
    EAN text,
    Unidade text,
    refIva bigint NOT NULL DEFAULT 0,
    refProdutoPlanoProfile bigint NOT NULL DEFAULT 0,
    Tipo integer NOT NULL DEFAULT 0,
    Activo boolean NOT NULL DEFAULT false,
    DataUltimaEntrada timestamp,
    ExternalID text,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblProdutoGrupo (
    ID bigserial PRIMARY KEY,
    Nome text,
    ExternalID text,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblProdutoIO (
    ID bigserial PRIMARY KEY,
    refProduto bigint NOT NULL DEFAULT 0,
    refArmazem bigint NOT NULL DEFAULT 0,
    Tipo integer NOT NULL DEFAULT 0,
    Quant real NOT NULL DEFAULT 0,
    Descricao text,
    PrecoUnitario numeric(18,4) NOT NULL DEFAULT 0,
    Data timestamp,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblQuery (
    ID bigserial PRIMARY KEY,
    Nome text,
    QuerySQL text,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblRefeicao (
    ID bigserial PRIMARY KEY,
    refUtilizador bigint NOT NULL DEFAULT 0,
    Data timestamp,
    refPeriodo bigint NOT NULL DEFAULT 0,
    refProduto bigint NOT NULL DEFAULT 0,
    Valor numeric(18,4) NOT NULL DEFAULT 0,
    Exportada boolean NOT NULL DEFAULT false,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblRefeitorio (
    ID bigserial PRIMARY KEY,
    Nome text,
    ExternalID text,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblRegimeEnsino (
    ID bigserial PRIMARY KEY,
    Nome text,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblRelatorio (
    ID bigserial PRIMARY KEY,
    Nome text,
    QuerySQL text,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblSala (
    ID bigserial PRIMARY KEY,
    Nome text,
    Descricao text,
    ExternalID text,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblSectorIRS (
    ID bigserial PRIMARY KEY,
    Codigo text,
    Nome text,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblSerieDocumento (
    ID bigserial PRIMARY KEY,
    Codigo text,
    Tipo integer NOT NULL DEFAULT 0,
    Ano integer NOT NULL DEFAULT 0,
    UltimoNumero bigint NOT NULL DEFAULT 0,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblTipoDocumento (
    ID bigserial PRIMARY KEY,
    Nome text,
    Tipo integer NOT NULL DEFAULT 0,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblTurma (
    ID bigserial PRIMARY KEY,
    Nome text,
    refAno bigint NOT NULL DEFAULT 0,
    refCiclo bigint NOT NULL DEFAULT 0,
    refEstablecimento bigint NOT NULL DEFAULT 0,
    refRegime bigint NOT NULL DEFAULT 0,
    ExternalID text,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblTurmaCiclo (
    ID bigserial PRIMARY KEY,
    Nome text,
    ExternalID text,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblUtilizador (
    ID bigserial PRIMARY KEY,
    Nome text,
    NomeCompleto text,
    Processo bigint NOT NULL DEFAULT 0,
    Tipo integer NOT NULL DEFAULT 0,
    NContribuinte text,
    DataNascimento timestamp,
    Morada text,
    CodigoPostal text,
    CodigoPostalDesignacao text,
    CodigoPostalExtencao text,
    refEscalao bigint NOT NULL DEFAULT 0,
    refImagem bigint NOT NULL DEFAULT 0,
    Pin text,
    AcesoWeb text,
    Sexo integer NOT NULL DEFAULT 0,
    DataActualizacao timestamp,
    DataEnvioPrimavera timestamp,
    ExternalID text,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblUtilizadorAnoLectivo (
    ID bigserial PRIMARY KEY,
    refUtilizador bigint NOT NULL DEFAULT 0,
    refAnoLectivo bigint NOT NULL DEFAULT 0,
    refEstabelecimento bigint NOT NULL DEFAULT 0,
    refEscalao bigint NOT NULL DEFAULT 0,
    UsaAcessoEscolar boolean NOT NULL DEFAULT false,
    AcessoAlmoco boolean NOT NULL DEFAULT false,
    AcessoFuros boolean NOT NULL DEFAULT false,
    AcessoIntervalos boolean NOT NULL DEFAULT false,
    AcessoLivre boolean NOT NULL DEFAULT false,
    AcessoUltimoTempo boolean NOT NULL DEFAULT false,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblConta (
    ID bigserial PRIMARY KEY,
    refUtilizador bigint NOT NULL DEFAULT 0,
    Tipo integer NOT NULL DEFAULT 0,
    Saldo numeric(18,4) NOT NULL DEFAULT 0,
    Substituida boolean NOT NULL DEFAULT false,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblUtilizadorGrupo (
    ID bigserial PRIMARY KEY,
    Nome text,
    Descricao text,
    Tipo integer NOT NULL DEFAULT 0,
    ExternalID text,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblUtilizadorInscricaoActividade (
    ID bigserial PRIMARY KEY,
    refUtilizador bigint NOT NULL DEFAULT 0,
    refActividadeTurma bigint NOT NULL DEFAULT 0,
    DataInscricao timestamp,
    ExternalID text,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblUtilizadorProcessoEstablecimento (
    ID bigserial PRIMARY KEY,
    refUtilizador bigint NOT NULL DEFAULT 0,
    refEstablecimento bigint NOT NULL DEFAULT 0,
    Processo bigint NOT NULL DEFAULT 0,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblUtilizadorZona (
    ID bigserial PRIMARY KEY,
    refUtilizador bigint NOT NULL DEFAULT 0,
    refZona bigint NOT NULL DEFAULT 0,
    Permitido boolean NOT NULL DEFAULT false,
    deleted integer NOT NULL DEFAULT 0
);

CREATE TABLE tblZona (
    ID bigserial PRIMARY KEY,
    Nome text,
    ExternalID text,
    deleted integer NOT NULL DEFAULT 0
);

-- A user's classes.
CREATE TABLE tblUtilizadorTurma (
    refUtilizador bigint NOT NULL,
    refTurma bigint NOT NULL,
    PRIMARY KEY (refUtilizador, refTurma)
);

-- A user's groups.
CREATE TABLE tblUtilizadorGrupos (
    refUtilizador bigint NOT NULL,
    refGrupo bigint NOT NULL,
    PRIMARY KEY (refUtilizador, refGrupo)
);

-- Every read and change of personal data.
CREATE TABLE tblRegistoAcessoInformacao (
    ID bigserial PRIMARY KEY,
    Data timestamp NOT NULL,
    Registo text,
    Accao text,
    Tabela text,
    Utilizador text
);

-- Failed logins of the user in the last 15 minutes.
CREATE FUNCTION GetIPCardBloqueado15(p_user text) RETURNS integer AS $$
    SELECT COUNT(*)::integer FROM tblAcessoPortalInvalido
    WHERE Utilizador = p_user AND Data >= now() - interval '15 minutes'
$$ LANGUAGE sql;

-- The day's totals of a workstation: normal and subsidised sales, meals, meal fines.
CREATE FUNCTION VendasNormaisByPostoData(p_posto bigint, p_dia timestamp) RETURNS numeric AS $$
    SELECT COALESCE(SUM(Total), 0) FROM tblDocumento WHERE deleted = 0 AND Tipo = 0 AND NOT Subsidiado AND refPosto = p_posto AND Data >= p_dia AND Data < p_dia + interval '1 day'
$$ LANGUAGE sql;
CREATE FUNCTION VendasSubsidiadasByPostoData(p_posto bigint, p_dia timestamp) RETURNS numeric AS $$
    SELECT COALESCE(SUM(Total), 0) FROM tblDocumento WHERE deleted = 0 AND Tipo = 0 AND Subsidiado AND refPosto = p_posto AND Data >= p_dia AND Data < p_dia + interval '1 day'
$$ LANGUAGE sql;
CREATE FUNCTION VendasRefeicoesByPostoData(p_posto bigint, p_dia timestamp) RETURNS numeric AS $$
    SELECT COALESCE(SUM(Total), 0) FROM tblDocumento WHERE deleted = 0 AND Tipo = 2 AND refPosto = p_posto AND Data >= p_dia AND Data < p_dia + interval '1 day'
$$ LANGUAGE sql;
CREATE FUNCTION MultasRefeicoesByPostoData(p_posto bigint, p_dia timestamp) RETURNS numeric AS $$
    SELECT COALESCE(SUM(Total), 0) FROM tblDocumento WHERE deleted = 0 AND Tipo = 3 AND refPosto = p_posto AND Data >= p_dia AND Data < p_dia + interval '1 day'
$$ LANGUAGE sql;

-- Inserts a plan entry with the id it had in another instance.
CREATE FUNCTION Plano_InsertWithID(p_id bigint, p_data timestamp, p_descricao text, p_igonar boolean, p_saldoinicial boolean, p_mes integer,
    p_pc text, p_refdocumento bigint, p_reffechocaixa bigint, p_refplano bigint, p_upd timestamp, p_usr text, p_valor numeric) RETURNS bigint AS $$
    INSERT INTO tblPlano (ID, Data, Descricao, Igonar, IsSaldoInicial, Mes, PC, refDocumento, refFechoCaixa, refPlano, UPD, USR, Valor)
    VALUES (p_id, p_data, p_descricao, p_igonar, p_saldoinicial, p_mes, p_pc, p_refdocumento, p_reffechocaixa, p_refplano, p_upd, p_usr, p_valor);
    SELECT setval('tblPlano_id_seq', MAX(ID)) FROM tblPlano;   -- the instance's own entries go on after it
    SELECT p_id
$$ LANGUAGE sql;

-- Marks a user and a document as sent to the ERP.
CREATE FUNCTION UtilizadorPrimaveraSetDataEnvio(p_id bigint) RETURNS integer AS $$
    UPDATE tblUtilizador SET DataEnvioPrimavera = now() WHERE ID = p_id RETURNING 1
$$ LANGUAGE sql;
CREATE FUNCTION DocumentoPrimaveraSetDataEnvio(p_id bigint) RETURNS integer AS $$
    UPDATE tblDocumento SET DataEnvioPrimavera = now() WHERE ID = p_id RETURNING 1
$$ LANGUAGE sql;

-- Marks a document as sent to the outside system.
CREATE FUNCTION DocumentoTransferidoSetDataEnvio(p_id bigint) RETURNS integer AS $$
    UPDATE tblDocumento SET DataEnvio = now() WHERE ID = p_id RETURNING 1
$$ LANGUAGE sql;

-- Deletes the timetables taught by the teachers of the external ids (separated by |); how many.
CREATE FUNCTION Horario_DeleteByExternalids(p_ids text) RETURNS integer AS $$
    WITH d AS (
        UPDATE tblHorario SET deleted = 1
        WHERE deleted = 0 AND ID IN (
            SELECT hs.refHorario FROM tblHorarioSala hs
            JOIN tblHorarioSalaProfessor hsp ON hsp.refHorarioSala = hs.ID
            JOIN tblUtilizador u ON u.ID = hsp.refProfessor
            WHERE u.ExternalID = ANY (string_to_array(p_ids, '|')))
        RETURNING 1)
    SELECT COUNT(*)::integer FROM d
$$ LANGUAGE sql;

-- The document type of kind Outro, which the documents the services write (refTipoDocumento 0) read as.
INSERT INTO tblTipoDocumento (ID, Nome, Tipo) VALUES (0, 'Outro', 0);

-- The four reports of the web service; their filter values are @inicio, @fim, @dia and @ids.
INSERT INTO tblQuery (ID, Nome, QuerySQL) VALUES
    (1, 'Famílias', 'SELECT ID, Nome FROM tblFamilia WHERE deleted = 0 ORDER BY Nome');

INSERT INTO tblRelatorio (ID, Nome, QuerySQL) VALUES
    (217, 'Movimentos por família (resumo)',
     'SELECT f.Nome AS Familia, SUM(CASE WHEN io.Tipo = 0 THEN io.Quant ELSE 0 END) AS Entradas, '
     || 'SUM(CASE WHEN io.Tipo = 1 THEN io.Quant ELSE 0 END) AS Saidas, '
     || 'SUM(CASE WHEN io.Tipo = 0 THEN io.Quant * io.PrecoUnitario ELSE 0 END) AS ValorEntradas, '
     || 'SUM(CASE WHEN io.Tipo = 1 THEN io.Quant * io.PrecoUnitario ELSE 0 END) AS ValorSaidas '
     || 'FROM tblProdutoIO io JOIN tblProduto p ON p.ID = io.refProduto JOIN tblFamilia f ON f.ID = p.refFamilia '
     || 'WHERE io.deleted = 0 AND io.Data BETWEEN @inicio AND @fim AND (@ids::bigint[] IS NULL OR f.ID = ANY (@ids::bigint[])) '
     || 'GROUP BY f.Nome ORDER BY f.Nome'),
    (203, 'Carregamentos por funcionário (resumo)',
     'SELECT COALESCE(u.Nome, '''') AS Funcionario, COUNT(*) AS Carregamentos, SUM(d.Total) AS Total '
     || 'FROM tblDocumento d LEFT JOIN tblUtilizador u ON u.ID = d.refOperador '
     || 'WHERE d.deleted = 0 AND d.Tipo = 1 AND d.Data BETWEEN @inicio AND @fim GROUP BY u.Nome ORDER BY Total DESC'),
    (185, 'Receitas do refeitório por subsídio',
     'SELECT CASE WHEN Subsidiado THEN ''Subsidiado'' ELSE ''Não subsidiado'' END AS Subsidio, COUNT(*) AS Refeicoes, SUM(Total) AS Total '
     || 'FROM tblDocumento WHERE deleted = 0 AND Tipo = 2 AND Data BETWEEN @inicio AND @fim GROUP BY Subsidiado ORDER BY 1'),
    (252, 'Resumo por dia',
     'SELECT CASE Tipo WHEN 0 THEN ''Vendas'' WHEN 1 THEN ''Carregamentos'' WHEN 2 THEN ''Refeições'' ELSE ''Multas'' END AS Tipo, '
     || 'COUNT(*) AS Documentos, SUM(Total) AS Total FROM tblDocumento '
     || 'WHERE deleted = 0 AND Data >= @dia AND Data < @dia + interval ''1 day'' GROUP BY Tipo ORDER BY Tipo');

INSERT INTO tblFiltro (refRelatorio, Tipo, Titulo, refFiltroQuery) VALUES
    (217, 0, 'Período', 0), (217, 1, 'Família', 1),
    (203, 0, 'Período', 0), (185, 0, 'Período', 0), (252, 0, 'Dia', 0);
SELECT setval('tblQuery_id_seq', 100), setval('tblRelatorio_id_seq', 1000);
