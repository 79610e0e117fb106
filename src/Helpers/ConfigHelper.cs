/*
 * Loads one JSON configuration document embedded in the assembly into a ConfiguracionModel the
 * first time any member of the class is used. Each setting is then exposed as a read-only static
 * string property that returns the matching field of that single shared instance. Nothing reloads
 * or replaces it afterwards, so edits to the JSON take effect only after a rebuild. The class also
 * turns a yyyyMM billing period into a short Spanish month label.
 */
using DrareNia.Models;
using System.Text.Json;

namespace DrareNia.Helpers
{
    public static class ConfigHelper
    {
        /// <summary>
        /// Readonly and assigned only by the static constructor, so every property reads the same
        /// instance for the life of the process.
        /// </summary>
        private static readonly ConfiguracionModel? _config;

        /// <summary>
        /// Runs once, before the first use of any member. If the resource is absent or the JSON
        /// cannot be deserialized, the exception surfaces as a TypeInitializationException, and the
        /// whole class stays unusable for the process, GetFacturacionString included.
        /// </summary>
        static ConfigHelper()
        {
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            // A name that matches no embedded resource yields a null stream, which the
            // StreamReader constructor rejects with ArgumentNullException.
            using var stream = assembly.GetManifestResourceStream("DrareNia.Resources.Raw.appsetting.json");
            using var reader = new StreamReader(stream);

            var configJson = reader.ReadToEnd();
            // A JSON literal null yields a null _config, after which every property getter throws
            // NullReferenceException.
            _config = JsonSerializer.Deserialize<ConfiguracionModel>(configJson);
        }

        /// <summary>
        /// Each getter below reads one field of the shared _config on every call; a key missing
        /// from the JSON leaves that field at ConfiguracionModel's default.
        /// </summary>
        public static string URL_BASE_AUTH
        {
            get
            {
                return _config.urlBaseAuth;
            }
        }

        public static string URL_API_LOGIN_WSBANCA
        {
            get
            {
                return _config.urlApiLoginWSBanca;
            }
        }

        public static string URL_API_CONSULTA_SUMINISTRO
        {
            get
            {
                return _config.urlApiConsultaSuministro;
            }
        }

        public static string URL_DOWNLOAD_RECIBO_ACTUAL
        {
            get
            {
                return _config.urlDownloadReciboActual;
            }
        }

        public static string URL_VALIDAR_NRO_SUMINISTRO
        {
            get
            {
                return _config.urlValidarNroSuministro;
            }
        }

        public static string URL_CLIENTES_CONSULTAR_RUC
        {
            get
            {
                return _config.urlClientesConsultaRuc;
            }
        }

        public static string URL_CLIENTES_CONSULTAR_DNI
        {
            get
            {
                return _config.urlClientesConsultaDni;
            }
        }

        public static string URL_CLIENTES_AFILIAR
        {
            get
            {
                return _config.urlClientesAfiliar;
            }
        }

        public static string URL_CLIENTES_VOLVER_AFILIAR
        {
            get
            {
                return _config.urlClientesVolverAfiliar;
            }
        }

        public static string URL_OPERACION_SUMINISTRO
        {
            get
            {
                return _config.urlOperacionSuministro;
            }
        }

        public static string URL_API_PAGO
        {
            get
            {
                return _config.urlApiPago;
            }
        }

        public static string URL_API_MIELORFS
        {
            get
            {
                return _config.urlApiMiDordelixFS;
            }
        }

        public static string EMAIL_SOPORTE
        {
            get
            {
                return _config.emailSoporte;
            }
        }

        public static string URL_VERSION_APP
        {
            get
            {
                return _config.urlVersionApp;
            }
        }

        public static string URL_PLAY_STORE
        {
            get
            {
                return _config.urlPlayStore;
            }
        }

        public static string URL_APP_STORE
        {
            get
            {
                return _config.urlAppStore;
            }
        }
        public static string VISA_API_SECURITY_URL
        {
            get
            {
                return _config.visaApiSecurityUrl;
            }
        }
        public static string VISA_API_AUTHORIZATION_URL
        {
            get
            {
                return _config.visaApiAuthorizationUrl;
            }
        }
        public static string VISA_API_CHECK_TRANSACTION_URL
        {
            get
            {
                return _config.visaApiCheckTransactionUrl;
            }
        }
        public static string VISA_USERNAME
        {
            get
            {
                return _config.visaUsername;
            }
        }


        public static string VISA_PASSWORD
        {
            get
            {
                return _config.visaPassword;
            }
        }


        /// <summary>
        /// Expects a string whose first six characters are yyyyMM, and ignores anything after them.
        /// Example: "202403" and "20240315" both give "MAR-2024".
        /// </summary>
        public static string GetFacturacionString(string facturacion)
        {
            // A null input throws NullReferenceException, and one shorter than six characters
            // throws ArgumentOutOfRangeException here or on the next line; the model callers
            // screen out only null, empty or blank values.
            string year = facturacion.Substring(0, 4);
            string month = facturacion.Substring(4, 2);

            string monthName = "";

            // The month abbreviations are Spanish, with September written "SET".
            switch (month)
            {
                case "01":
                    monthName = "ENE";
                    break;
                case "02":
                    monthName = "FEB";
                    break;
                case "03":
                    monthName = "MAR";
                    break;
                case "04":
                    monthName = "ABR";
                    break;
                case "05":
                    monthName = "MAY";
                    break;
                case "06":
                    monthName = "JUN";
                    break;
                case "07":
                    monthName = "JUL";
                    break;
                case "08":
                    monthName = "AGO";
                    break;
                case "09":
                    monthName = "SET";
                    break;
                case "10":
                    monthName = "OCT";
                    break;
                case "11":
                    monthName = "NOV";
                    break;
                case "12":
                    monthName = "DIC";
                    break;
                // A month outside "01"–"12", such as "13", leaves monthName empty, so "202413"
                // returns "-2024" rather than throwing.
                default:
                    break;
            }

            return monthName + "-" + year;
        }
    }
}
