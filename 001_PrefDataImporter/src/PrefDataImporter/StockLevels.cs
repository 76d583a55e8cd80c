/*
 * Holds one NivelesStock row for ImportStockLevels; missing or empty numeric cells arrive as 0.
 */
namespace PrefDataImporter
{
    public class StockLevels
    {
        public string Referencia { get; set; }
        public int Almacen { get; set; }
        public float Longitud { get; set; }
        public float Altura { get; set; }
        public float Minimo { get; set; }
        public float Habitual { get; set; }
    }
}
