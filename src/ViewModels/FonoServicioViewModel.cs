/*
 * Loads every phone-service entry from the resolved service and exposes it as a bindable
 * collection. LoadFonosServicio must be awaited after construction before Sedes holds anything.
 */
using System.Collections.ObjectModel;
using PropertyChanged;
using DrareNia.Services;
using DrareNia.Helpers;

namespace DrareNia.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class FonoServicioViewModel
    {
        private readonly FonoServicioService _fonoServicioService;
        public ObservableCollection<Models.FonoServicioDto> Sedes { get; set; }

        public FonoServicioViewModel()
        {
            _fonoServicioService = ServiceProviderHelper.GetService<FonoServicioService>();
        }

        public async Task LoadFonosServicio()
        {
            var sedes = await _fonoServicioService.GetAll();
            // Assigning a new collection raises a change notice through the woven-in notification,
            // so bound views refresh.
            Sedes = new ObservableCollection<Models.FonoServicioDto>(sedes);
        }
    }
}
