/*
 * Fetches the bills of the selected supply and keeps only the last one returned as
 * reciboActualDto. userSuministroDto must be set before LoadReciboActual is awaited.
 */
using DrareNia.Helpers;
using DrareNia.Models;
using DrareNia.Services;
using PropertyChanged;

namespace DrareNia.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class ReciboActualViewModel
    {
        public UserSuministroDto userSuministroDto { get; set; }
        public bool IsVisibleBarcode { get; set; }
        public ReciboActualDto reciboActualDto { get; set; }

        private readonly SuministrosService _suministrosService;

        public ReciboActualViewModel()
        {
            _suministrosService = ServiceProviderHelper.GetService<SuministrosService>();
        }

        public async Task LoadReciboActual()
        {
            var recibos = await _suministrosService.GetReciboActual(userSuministroDto.SUMINISTRO);
            // Takes the final element. An empty list makes the index -1, and the access throws.
            reciboActualDto = recibos[recibos.Count - 1];
        }
    }
}
