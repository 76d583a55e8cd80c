/*
 * Holds one record as 25 string auto-properties with no logic, all null until set. Compared with
 * Clientes, it lacks the bank-account fields and TextoInformativo, and it adds PurchasesTariffId,
 * Tax1 and Texto.
 */
namespace PrefDataImporter
{
    public class Proveedores
    {
        public string Codigo { get; set; }
        public string Nif { get; set; }
        public string Nombre { get; set; }
        public string Domicilio { get; set; }
        public string Domicilio2 { get; set; }
        public string Localidad { get; set; }
        public string CodigoPostal { get; set; }
        public string Provincia { get; set; }
        public string Pais { get; set; }
        public string Telefono { get; set; }
        public string Telefono1 { get; set; }
        public string Telefono2 { get; set; }
        public string Fax { get; set; }
        public string Fax1 { get; set; }
        public string PaginaWeb { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// PurchasesTariffId is a string, so no numeric format or range is checked when it is set.
        /// </summary>
        public string PurchasesTariffId { get; set; }
        public string Divisa { get; set; }
        public string Tax1 { get; set; }
        public string FormaDePago { get; set; }
        public string Texto { get; set; }
        public string CuentaContabilidad { get; set; }
        public string PersonaContacto { get; set; }
        public string TelPersonaContacto { get; set; }
        /// <summary>
        /// DiaDePago is free text here, and no day range is enforced.
        /// </summary>
        public string DiaDePago { get; set; }
    }
}
