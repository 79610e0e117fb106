/*
 * Lists the supplies registered under userDto.vUser and exposes them as Contratos. userDto must be
 * set before GetAllSuministros is awaited, or reading vUser throws on null.
 */
using DrareNia.Helpers;
using DrareNia.Models;
using DrareNia.Services;
using PropertyChanged;
using System.Collections.ObjectModel;

namespace DrareNia.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class PerfilViewModel
    {
        private readonly SuministrosService _suministrosService;

        public ObservableCollection<SuministroDto> Contratos { get; set; }
        public UserDto userDto { get; set; }

        public PerfilViewModel()
        {
            _suministrosService = ServiceProviderHelper.GetService<SuministrosService>();
        }

        public async Task GetAllSuministros()
        {
            var suministros = await _suministrosService.GetAll(userDto.vUser);
            // The new collection replaces the old one so the binding refreshes.
            Contratos = new ObservableCollection<SuministroDto>(suministros);
        }        
    }
}
