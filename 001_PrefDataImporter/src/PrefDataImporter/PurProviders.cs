/*
 * Holds one ComprasMateriales row as ExcelPurProviders prepares it. Text fields hold either a
 * quoted, quote-doubled SQL literal or the bare word NULL, while Up2, prices, dates and
 * EntregaMedia hold raw text or null for command parameters.
 */
namespace PrefDataImporter
{
    public class PurProviders
    {
        public string Referencia { get; set; }
        public int Proveedor { get; set; }
        public int APartir { get; set; }
        public int Up1 { get; set; }
        public string Up2 { get; set; }
        public string FechaUltimaCompra { get; set; }
        public string PrecioUltimaCompra { get; set; }
        public string ReferenciaProveedor { get; set; }
        public string SupplierDescription { get; set; }
        public string PrecioSc { get; set; }
        public string DivisaPrecioSc { get; set; }
        public string Divisa { get; set; }
        public string FechaEvPrecioSc { get; set; }
        public string EntregaMedia { get; set; }
        public string DescripcionUp1 { get; set; }
        public string DescripcionUp2 { get; set; }
    }
}
