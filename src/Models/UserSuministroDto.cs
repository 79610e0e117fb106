/*
 * Holds account and billing values as strings, with read-only properties that derive display text
 * from them. Periods become month labels through ConfigHelper.GetFacturacionString, and dates are
 * cut to their first ten characters. RESPUESTA carries a code and a message, and each PARCIAL is
 * one period with check and enable flags.
 */
using DrareNia.Helpers;
using System.Collections.Generic;

namespace DrareNia.Models
{
    public class UserSuministroDto
    {
        public string SUMINISTRO { get; set; }
        public string NOMBRES { get; set; }
        public string? DIRECCION { get; set; }
        public string? PAGADO { get; set; }
        public string? MESULT { get; set; }
        /// <summary>
        /// Null or empty MESULT gives an empty string. Any other value must be at least six
        /// characters, or the getter throws; "202401" gives "ENE-2024".
        /// </summary>
        public string? MESULTFORMAT
        {
            get
            {
                if (string.IsNullOrEmpty(MESULT))
                {
                    return string.Empty;
                }

                return ConfigHelper.GetFacturacionString(MESULT);
            }
        }
        public string? TOTAL { get; set; }
        public string? FECHAEMISION { get; set; }
        public string? FECHAVENCIMIENTO { get; set; }
        public string? FECHAVENCIMIENTOFORMAT
        {
            get
            {
                if (string.IsNullOrEmpty(FECHAVENCIMIENTO))
                {
                    return string.Empty;
                }

                // Keeps the leading ten characters, so "2024-03-15T00:00:00" gives "2024-03-15"; a
                // non-empty value under ten characters throws ArgumentOutOfRangeException.
                // FECHACORTEFORMAT below does the same.
                return FECHAVENCIMIENTO.Substring(0, 10);
            }
        }
        public string? FECHACORTE { get; set; }
        public string? FECHACORTEFORMAT
        {
            get
            {
                if (string.IsNullOrEmpty(FECHACORTE))
                {
                    return string.Empty;
                }

                return FECHACORTE.Substring(0, 10);
            }
        }
        public string? RECIBO { get; set; }
        public string? Mensaje { get; set; }
        public string? MONTOMINIMO { get; set; }
        public string? MONTOTAL { get; set; }
        public string? SECTORTIPICO { get; set; }
        public List<PARCIAL> PARCIALES { get; set; }
        public RESPUESTA? RESPUESTA { get; set; }

        /// <summary>
        /// NUMERO DE PARCIALES
        /// </summary>
        public string DeudasPendientes
        {
            // Returns the count of PARCIALES as text, so three entries give "3"; a null list gives
            // "0".
            get
            {
                if (PARCIALES != null)
                {
                    return PARCIALES.Count.ToString();
                }

                return "0";
            }
        }

        public string Token { get; set; }
    }

    public class RESPUESTA
    {
        public string Codigo { get; set; }
        public string Mensaje { get; set; }
    }

    public class PARCIAL
    {
        public bool IsChecked { get; set; } = false;
        public bool IsEnabled { get; set; } = true;
        public string? Periodo { get; set; }
        public string? PeriodoFormat
        {
            get
            {
                // Blank text gives an empty label here, whereas MESULTFORMAT passes blank text on
                // to GetFacturacionString.
                if (string.IsNullOrWhiteSpace(Periodo))
                {
                    return string.Empty;
                }

                return ConfigHelper.GetFacturacionString(Periodo);
            }
        }
        public string Importe { get; set; }
        public string? PeriodoImporteFormat
        {
            get
            {
                // Convert.ToDecimal and ToString("F2") use the current culture. With a dot decimal
                // separator, Periodo "202402" and Importe "35.5" give "FEB-2024 S/. 35.50". A null
                // Importe converts to 0, while non-numeric text throws FormatException.
                return PeriodoFormat + " S/. " + Convert.ToDecimal(Importe).ToString("F2");
            }
        }
        public int PagoObligatorio { get; set; }
    }
}
