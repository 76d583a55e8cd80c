/* PrefSuite: the tables and columns that PrefDataImporter reads and writes, with a few sample rows. */

CREATE TABLE Tariff (
    RowId uniqueidentifier,
    Name nvarchar(50),
    Type smallint
)

CREATE TABLE TariffsContent (
    TariffRowId uniqueidentifier,
    Reference nchar(25),
    Value float,
    Type smallint
)

CREATE TABLE TariffColors (
    TariffRowId uniqueidentifier,
    Color nchar(25),
    Reference nchar(25),
    Addition float,
    Value float
)

CREATE TABLE TariffWeights (
    TariffRowId uniqueidentifier,
    Reference nchar(25),
    Minimum float,
    Maximum float,
    Value float,
    Type smallint
)

CREATE TABLE Materiales (
    Referencia nchar(25),
    Descripcion nvarchar(50)
)

CREATE TABLE NivelesStock (
    Referencia nchar(25),
    Almacen int,
    Longitud float,
    Altura float,
    Minimo float,
    Habitual float
)

CREATE TABLE ComprasMateriales (
    Referencia nchar(25),
    Proveedor int,
    APartir int,
    Up1 int,
    Up2 float,
    FechaUltimaCompra datetime,
    PrecioUltimaCompra float,
    ReferenciaProveedor nvarchar(25),
    SupplierDescription nvarchar(50),
    Divisa nvarchar(5),
    FechaEvPrecioSc datetime,
    PrecioSc float,
    DivisaPrecioSc nvarchar(5),
    EntregaMedia int,
    DescripcionUp1 nvarchar(25),
    DescripcionUp2 nvarchar(25)
)

CREATE TABLE Clientes (
    CodigoCliente int,
    NIF nvarchar(20),
    Nombre nvarchar(50),
    Domicilio nvarchar(50),
    Domicilio2 nvarchar(50),
    Localidad nvarchar(50),
    CodigoPostal nvarchar(10),
    Provincia nvarchar(50),
    Pais nvarchar(50),
    Telefono nvarchar(20),
    Telefono1 nvarchar(20),
    Telefono2 nvarchar(20),
    Telefono3 nvarchar(20),
    Fax nvarchar(20),
    Fax1 nvarchar(20),
    Fax2 nvarchar(20),
    www nvarchar(50),
    email nvarchar(50),
    CuentaContabilidad nvarchar(20),
    Entidad nvarchar(4),
    Oficina nvarchar(4),
    DC nvarchar(2),
    NumeroCuenta nvarchar(10),
    IBAN nvarchar(34),
    TextoInformativo nvarchar(255),
    PersonaDeContacto nvarchar(50),
    TelefonoPersonaDeContacto nvarchar(20),
    FechaAlta datetime,
    CuentaAnticipo nvarchar(20),
    CuentaRetencion nvarchar(20),
    DiaDePago nvarchar(2),
    DiaDePago2 nvarchar(2),
    NombreTarifa nvarchar(50),
    Divisa nvarchar(5),
    IVA nvarchar(10),
    FormaDePago nvarchar(50)
)

CREATE TABLE Proveedores (
    CodigoProveedor int,
    NIF nvarchar(20),
    Nombre nvarchar(50),
    Domicilio nvarchar(50),
    Domicilio2 nvarchar(50),
    Localidad nvarchar(50),
    CodigoPostal nvarchar(10),
    Provincia nvarchar(50),
    Pais nvarchar(50),
    Telefono nvarchar(20),
    Telefono1 nvarchar(20),
    Telefono2 nvarchar(20),
    Fax nvarchar(20),
    Fax1 nvarchar(20),
    www nvarchar(50),
    email nvarchar(50),
    Texto nvarchar(255),
    CuentaContabilidad nvarchar(20),
    PersonaDeContacto nvarchar(50),
    TelefonoPersonaDeContacto nvarchar(20),
    FechaAlta datetime,
    DiaDePago nvarchar(2),
    PurchasesTariffId uniqueidentifier,
    Divisa nvarchar(5),
    Tax1 nvarchar(10),
    FormaDePago nvarchar(50)
)

INSERT INTO Tariff (RowId, Name, Type) VALUES ('9B2C1E4A-0D3F-4A5B-8C6D-7E8F9A0B1C2D', N'Tarifa General', 0)
INSERT INTO Tariff (RowId, Name, Type) VALUES ('3F4E5D6C-7B8A-4C9D-8E0F-1A2B3C4D5E6F', N'Tarifa Compras', 4)

INSERT INTO Materiales (Referencia, Descripcion) VALUES (N'PERFIL01', N'Perfil de aluminio')
INSERT INTO Materiales (Referencia, Descripcion) VALUES (N'PERFIL02', N'Perfil de PVC')
INSERT INTO Materiales (Referencia, Descripcion) VALUES (N'JUNTA01', N'Junta de goma')
INSERT INTO TariffsContent (TariffRowId, Reference, Value, Type) VALUES ('9B2C1E4A-0D3F-4A5B-8C6D-7E8F9A0B1C2D', N'PERFIL01', 10.5, 3)
