/*
 * Maps a card-payment response code to a Spanish message for the user by scanning a fixed
 * two-column table of codes and texts. The table is rebuilt on each call. The lookup is an exact
 * string comparison, so the code must be passed exactly as listed. An unlisted or null code gives
 * an empty string rather than an error, so callers need their own fallback text for that case.
 */
namespace DrareNia.Helpers
{
    public static class ErrorNiubizHelper
    {
        /// <summary>
        /// Example: "116" is found at row 10 and returns the insufficient-funds message, while
        /// "0116" or " 116" match nothing and return an empty string.
        /// </summary>
        public static string GetError(string codError)
        {
            // The empty string is the not-found result, and every table entry is non-null, so the
            // method never returns null.
            string descripcionErrorEspanol = "";
            // Column 0 holds the code and column 1 its message. No code appears twice, so at most
            // one row can match. Several codes share identical text, and 675 marks a transaction
            // initialization rather than a denial, so the message alone cannot tell codes apart.
            // To add a code, append a {code, message} pair; row order does not affect the result.
            // The whole array is allocated again on every call.
            string[,] errores = {
            {"101", "Operación Denegada. Tarjeta Vencida. Verifique los datos en su tarjeta e ingréselos correctamente."},
            {"102", "Operación Denegada. Contactar con entidad emisora de su tarjeta."},
            {"104", "Operación Denegada. Operación no permitida para esta tarjeta. Contactar con la entidad emisora de su tarjeta."},
            {"106", "Operación Denegada. Intentos de clave secreta excedidos. Contactar con entidad emisora de su tarjeta."},
            {"107", "Operación Denegada. Contactar con la entidad emisora de su tarjeta."},
            {"108", "Operación Denegada. Contactar con la entidad emisora de su tarjeta."},
            {"109", "Operación Denegada. Contactar con el comercio."},
            {"110", "Operación Denegada. Operación no permitida para esta tarjeta. Contactar con la entidad emisora de su tarjeta."},
            {"111", "Operación Denegada. Contactar con el comercio."},
            {"112", "Operación Denegada. Se requiere clave secreta."},
            {"116", "Operación Denegada. Fondos insuficientes. Contactar con entidad emisora de su tarjeta."},
            {"117", "Operación Denegada. Clave secreta incorrecta."},
            {"118", "Operación Denegada. Tarjeta inválida. Contactar con entidad emisora de su tarjeta."},
            {"119", "Operación Denegada. Intentos de clave secreta excedidos. Contactar con entidad emisora de su tarjeta."},
            {"121", "Operación Denegada."},
            {"126", "Operación Denegada. Clave secreta inválida."},
            {"129", "Operación Denegada. Código de seguridad inválido. Contactar con entidad emisora de su tarjeta."},
            {"180", "Operación Denegada. Tarjeta Inválida. Contactar con entidad emisora de su tarjeta."},
            {"181", "Operación Denegada. Tarjeta con restricciones de débito. Contactar con entidad emisora de su tarjeta."},
            {"182", "Operación Denegada. Tarjeta con restricciones de crédito. Contactar con entidad emisora de su tarjeta."},
            {"183", "Operación Denegada. Problemas de comunicación. Intente más tarde."},
            {"190", "Operación Denegada. Contactar con entidad emisora de su tarjeta."},
            {"191", "Operación Denegada. Contactar con entidad emisora de su tarjeta."},
            {"192", "Operación Denegada. Contactar con entidad emisora de su tarjeta."},
            {"199", "Operación Denegada."},
            {"201", "Operación Denegada. Tarjeta vencida. Contactar con entidad emisora de su tarjeta."},
            {"202", "Operación Denegada. Contactar con entidad emisora de su tarjeta."},
            {"204", "Operación Denegada. Operación no permitida para esta tarjeta. Contactar con entidad emisora de su tarjeta."},
            {"206", "Operación Denegada. Intentos de clave secreta excedidos. Contactar con la entidad emisora de su tarjeta"},
            {"207", "Operación Denegada. Contactar con entidad emisora de su tarjeta."},
            {"208", "Operación Denegada. Contactar con entidad emisora de su tarjeta"},
            {"209", "Operación Denegada. Contactar con entidad emisora de su tarjeta."},
            {"263", "Operación Denegada. Contactar con el comercio"},
            {"264", "Operación Denegada. Entidad emisora de la tarjeta no está disponible para realizar la autenticación."},
            {"265", "Operación Denegada. Clave secreta del tarjetahabiente incorrecta. Contactar con entidad emisora de su tarjeta."},
            {"266", "Operación Denegada. Tarjeta vencida. Contactar con entidad emisora de su tarjeta."},
            {"280", "Operación Denegada. Clave secreta errónea. Contactar con entidad emisora de su tarjeta."},
            {"290", "Operación Denegada. Contactar con entidad emisora de su tarjeta."},
            {"300", "Operación Denegada. Número de pedido del comercio duplicado. Favor no antender."},
            {"306", "Operación Denegada. Contactar con entidad emisora de su tarjeta."},
            {"401", "TOperación Denegada. Contactar con el comercio."},
            {"402", "Operación Denegada."},
            {"403", "Operación Denegada. Tarjeta no autenticada."},
            {"404", "Operación Denegada. Contactar con el comercio."},
            {"405", "Operación Denegada. Contactar con el comercio."},
            {"406", "Operación Denegada. Contactar con el comercio."},
            {"407", "EOperación Denegada. Contactar con el comercio."},
            {"408", "Operación Denegada. Código de seguridad no coincide. Contactar con entidad emisora de su tarjeta."},
            {"409", "Operación Denegada. Código de seguridad no procesada por la entidad emisora de la tarjeta."},
            {"410", "Operación Denegada. Código de seguridad no ingresado."},
            {"411", "Operación Denegada. Código de seguridad no procesado por la entidad emisora de la tarjeta."},
            {"412", "Operación Denegada. Código de seguridad no reconocido por la entidad emisora de la tarjeta."},
            {"413", "Operación Denegada. Contactar con entidad emisora de su tarjeta."},
            {"414", "Operación Denegada."},
            {"415", "Operación Denegada."},
            {"416", "Operación Denegada."},
            {"417", "Operación Denegada."},
            {"418", "Operación Denegada."},
            {"419", "Operación Denegada."},
            {"420", "Operación Denegada. Tarjeta no es VISA."},
            {"421", "Operación Denegada. Contactar con entidad emisora de su tarjeta."},
            {"422", "Operación Denegada. El comercio no está configurado para usar este medio de pago. Contactar con el comercio."},
            {"423", "Operación Denegada. Se canceló el proceso de pago."},
            {"424", "Operación Denegada."},
            {"666", "Operación Denegada. Problemas de comunicación. Intente más tarde."},
            {"667", "Operación Denegada. Transacción sin respuesta de Verified by Visa."},
            {"668", "Operación Denegada. Contactar con el comercio."},
            {"669", "Operación Denegada. Contactar con el comercio."},
            {"670", "Operación Denegada. Contactar con el comercio."},
            {"672", "Operación Denegada. Módulo antifraude."},
            {"673", "Operación Denegada. Contactar con el comercio."},
            {"674", "Operación Denegada. Contactar con el comercio."},
            {"675", "Inicialización de transacción."},
            {"676", "Operación Denegada. Contactar con el comercio."},
            {"677", "Operación Denegada. Contactar con el comercio."},
            {"678", "Operación Denegada. Contactar con el comercio."},
            {"682", "Operación Denegada. Operación Denegada."},
            {"683", "Operación Denegada. Registro Incorrecto de Sesión."},
            {"684", "Operación Denegada. Registro Incorrecto Antifraude."},
            {"685", "Operación Denegada. Registro Incorrecto Autorizador."},
            {"904", "Operación Denegada."},
            {"909", "Operación Denegada. Problemas de comunicación. Intente más tarde."},
            {"910", "Operación Denegada."},
            {"912", "Operación Denegada. Entidad emisora de la tarjeta no disponible."},
            {"913", "Operación Denegada."},
            {"916", "Operación Denegada."},
            {"928", "Operación Denegada."},
            {"940", "Operación Denegada."},
            {"941", "Operación Denegada."},
            {"942", "Operación Denegada."},
            {"943", "Operación Denegada."},
            {"945", "Operación Denegada."},
            {"946", "Operación Denegada. Operación de anulación en proceso."},
            {"947", "Operación Denegada. Problemas de comunicación. Intente más tarde."},
            {"948", "Operación Denegada."},
            {"949", "Operación Denegada."},
            {"965", "Operación Denegada."}
        };

            // Walks every row without stopping at a match, so each call costs the full table
            // length. Because the codes are unique, the final value is the same as stopping early.
            // For "999", every row is visited and nothing is assigned.
            for (int i = 0; i < errores.GetLength(0); i++)
            {
                for (int j = 0; j < errores.GetLength(1); j++)
                {
                    // The string == operator compares content ordinally, so letters, spaces and
                    // leading zeros all count. A null codError never equals a cell, because every
                    // cell holds a string.
                    if (errores[i, j] == codError)
                    {
                        // When the code cell in column 0 matches, j + 1 is 1, the message cell of
                        // the same row; for "116", i = 10 and j = 0, so this reads errores[10, 1].
                        descripcionErrorEspanol = errores[i, j + 1];
                    }
                }
            }

            // Returned only after the full scan: the single matched message, or the initial empty
            // string when no row matched.
            return descripcionErrorEspanol;
        }
    }
}
