/*
 * Fetches the payment history of one supply and publishes it as a bindable collection. The caller
 * sets suministro first, then awaits LoadHistorialPagos.
 */
using DrareNia.Helpers;
using DrareNia.Models;
using DrareNia.Services;
using PropertyChanged;
using System.Collections.ObjectModel;

namespace DrareNia.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class HistorialPagoViewModel
    {
        public ObservableCollection<HistorialPagoDto> Historiales { get; set; }

        private readonly SuministrosService _suministrosService;

        /// <summary>
        /// Passed unchanged to GetHistorialPagos, so it must be assigned before loading.
        /// </summary>
        public string suministro { get; set; }

        public HistorialPagoViewModel()
        {
            _suministrosService = ServiceProviderHelper.GetService<SuministrosService>();
        }

        public async Task LoadHistorialPagos()
        {
            var historiales = await _suministrosService.GetHistorialPagos(suministro);
            // Replacing the collection, rather than filling the old one, is what raises the
            // Historiales change notice.
            Historiales = new ObservableCollection<HistorialPagoDto>(historiales);
        }
    }
}
