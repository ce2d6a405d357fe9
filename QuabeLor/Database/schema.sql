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
