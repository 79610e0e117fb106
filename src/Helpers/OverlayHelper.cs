using CommunityToolkit.Maui.Views;

namespace DrareNia.Helpers
{
    public static class OverlayHelper
    {
        // Extensión para mostrar el overlay y ejecutar una acción que devuelve un valor
        public static async Task<T> ShowOverlayAndExecute<T>(this ContentPage page, Func<Task<T>> action)
        {
            var loadingPopup = new Loading();

            // Mostrar el overlay
            page.ShowPopup(loadingPopup);

            try
            {
                var result = await action();
                return result;
            }
            finally
            {
                // Runs in finally, so the popup closes even when action throws. The exception
                // still propagates to the caller.
                loadingPopup?.Close();
            }
        }

        // Extensión para mostrar el overlay y ejecutar una acción sin valor de retorno (Task)
        public static async Task ShowOverlayAndExecute(this ContentPage page, Func<Task> action)
        {
            await page.ShowOverlayAndExecute(async () =>
            {
                await action();
                return true; // Retorna un valor para cumplir con la firma genérica de Task<T>
            });
        }
    }
}
