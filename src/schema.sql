CREATE TABLE [Empresa] ([EmpresaId] INTEGER PRIMARY KEY, [EmpresaCertName] VARCHAR(200));
CREATE TABLE [Parametro] ([ParametroId] VARCHAR(40) PRIMARY KEY, [ParametroValor] VARCHAR(400));
CREATE TABLE [Sobre] ([EmpresaId] INTEGER, [SobreId] INTEGER, [SobreXMLGenerado] TEXT, [SobreEnviado] BIT DEFAULT 0,
   [SobreEstado] CHAR(2), [SobreErrorWS] VARCHAR(2000), [SobreRespuestaDGI] TEXT, [SobreIdReceptor] INTEGER,
   [SobreConsultaParm] VARCHAR(200), [SobreConsultaFechaHora] DATETIME, PRIMARY KEY ([EmpresaId], [SobreId]));
CREATE TABLE [SobreRechazoDGI] ([EmpresaId] INTEGER, [SobreId] INTEGER, [SobreMotivo] VARCHAR(500), [SobreGlosa] VARCHAR(500),
   PRIMARY KEY ([EmpresaId], [SobreId], [SobreMotivo]));
CREATE TABLE [CFE] ([EmpresaId] INTEGER, [CFEId] INTEGER, [SobreId] INTEGER, [CFESobreEstado] CHAR(2), PRIMARY KEY ([EmpresaId], [CFEId]));
