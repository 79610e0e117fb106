using Serilog;
using Serilog.Context;

namespace DrareNia.Helpers
{
    public static class LogHelper
    {
        /// <summary>
        /// Runs logAction with UserId pushed into the Serilog context. The property is removed when
        /// the using block ends.
        /// </summary>
        public static void LogWithUserContext(Action logAction)
        {
            string userId = "Invitado";
            try
            {
                // Falls back to "Invitado" when no user id has been stored.
                userId = Preferences.Get("userId", "Invitado");

                Log.Information("UserId: " + userId);

                // Empuja la propiedad UserId al contexto de Serilog
                using (LogContext.PushProperty("UserId", userId))
                {
                    // Llama a la acción que contiene el log, con el contexto del usuario aplicado
                    logAction?.Invoke();
                }
            }
            catch (Exception ex)
            {
                // Exceptions from logAction are also caught here, logged and not rethrown.
                Log.Information(ex, "Error al manejar el contexto de usuario en el log.");
            }
        }
    }
}
