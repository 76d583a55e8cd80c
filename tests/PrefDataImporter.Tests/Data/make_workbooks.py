"""Makes the test workbooks: Importacion.xlsx (a sheet for each import), Errores.xls and Compras.xls (cells that are no numbers).
Needs Debian's python3-openpyxl and python3-xlwt."""
import datetime
import openpyxl
import xlwt

CUSTOMER = ['Codigo', 'NIF', 'Nombre', 'Domicilio', 'Domicilio2', 'Localidad', 'CodigoPostal', 'Provincia', 'Pais',
            'NombreTarifa', 'Divisa', 'IVA', 'FormaDePago', 'Telefono', 'Telefono1', 'Telefono2', 'Telefono3', 'Fax',
            'Fax1', 'Fax2', 'www', 'email', 'CuentaContabilidad', 'Entidad', 'Oficina', 'DC', 'NumeroCuenta', 'IBAN',
            'TextoInformativo', 'PersonaContacto', 'TelPersonaContacto', 'DiaDePago', 'DiaDePago2', 'CuentaAnticipo',
            'CuentaRetencion']
PROVIDER = ['Codigo', 'NIF', 'Nombre', 'Domicilio', 'Domicilio2', 'Localidad', 'CodigoPostal', 'Provincia', 'Pais',
            'Telefono', 'Telefono1', 'Telefono2', 'Fax', 'Fax1', 'www', 'email', 'TarifaCompras', 'Divisa', 'Tax1',
            'FormaDePago', 'Texto', 'CuentaContabilidad', 'PersonaContacto', 'TelPersonaContacto', 'DiaDePago']


def person(header, code, name, **cells):
    return [code if h == 'Codigo' else name if h == 'Nombre' else cells.get(h) for h in header]


SHEETS = {
    'Tarifa': [['Referencia', 'Precio'], ['PERFIL01', 11.75], ['PERFIL02', 4.5], ['NOEXISTE', 1]],
    'TarifaColor': [['Color', 'Codigo', 'Incremento', 'Valor'], ['ROJO', 'PERFIL01', 1, 2],
                    ['ROJO', 'PERFIL01', 1.5, 3], ['AZUL', 'PERFIL02', 0.5, 1.25]],
    'TarifaPeso': [['Minimo', 'Maximo', 'Valor', 'Tipo', 'Codigo'], [0, 10, 5.5, 1, 'PERFIL01'],
                   [0, 10, 6, 2, 'PERFIL01'], [10, 20, 4, 1, 'PERFIL01']],
    'NivelesStock': [['Referencia', 'Almacen', 'Longitud', 'Altura', 'Minimo', 'Habitual'],
                     ['PERFIL01', 1, 6000, 0, 10, 20], ['PERFIL01', 1, 6000, 0, 15, 30],
                     ['JUNTA01', 2, None, None, 5, 8], ['NOEXISTE', 1, 1, 1, 1, 1]],
    'ComprasMateriales': [['Referencia', 'Proveedor', 'APartir', 'Up1', 'DescripcionUp1', 'Up2', 'DescripcionUp2',
                           'FechaUltimaCompra', 'PrecioUltimaCompra', 'Divisa', 'FechaEvPrecioSc', 'PrecioSc',
                           'DivisaPrecioSc', 'EntregaMedia', 'ReferenciaProveedor', 'DescripcionProveedor'],
                          ['PERFIL01', 7, 0, 1, 'barra', 6.5, 'metro', datetime.datetime(2024, 3, 15), 12.3, 'EUR',
                           None, 11.9, 'EUR', 5, 'P-001', 'Perfil A'],
                          ['PERFIL01', 7, 0, 1, 'barra', 6.5, 'metro', datetime.datetime(2024, 4, 1), 12.8, 'EUR',
                           None, 11.9, 'EUR', 5, 'P-001', 'Perfil A'],
                          ['PERFIL02', 7, 100, 2, None, 3, None, None, None, None, None, None, None, None, None, None]],
    'Clientes': [CUSTOMER, person(CUSTOMER, 5, 'Cliente Uno', NIF='B11111111', Localidad='Valencia'),
                 person(CUSTOMER, 6, "L'Horta", CuentaContabilidad='430099999'),
                 person(CUSTOMER, 5, 'Cliente Uno SL', NIF='B11111111', Localidad='Valencia')],
    'Proveedores': [PROVIDER, person(PROVIDER, 3, 'Proveedor Tres', TarifaCompras='Tarifa Compras'),
                    person(PROVIDER, 4, 'Proveedor Cuatro')],
}

book = openpyxl.Workbook()
book.remove(book.active)
for name, rows in SHEETS.items():
    sheet = book.create_sheet(name)
    for row in rows:
        sheet.append(row)
book.save('Importacion.xlsx')



def xls(path, sheets):
    book = xlwt.Workbook()
    for name, rows in sheets.items():
        sheet = book.add_sheet(name)
        for r, row in enumerate(rows):
            for c, value in enumerate(row):
                sheet.write(r, c, value)
    book.save(path)


xls('Errores.xls', {'NivelesStock': [SHEETS['NivelesStock'][0], ['PERFIL02', 1, 100, 0, 2, 4], ['PERFIL01', 'dos', 1, 1, 1, 1]],
                    'TarifaColor': [SHEETS['TarifaColor'][0], ['ROJO', 'PERFIL01', 'uno', 2]]})
# a purchase price written as text, as accounts write a negative amount
xls('Compras.xls', {'ComprasMateriales': [SHEETS['ComprasMateriales'][0], ['PERFIL01', 7, 0, 1, 'barra', 6.5, 'metro', None, '(12,8)']]})
