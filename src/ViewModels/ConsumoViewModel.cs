/*
 * Loads the consumption records of one supply number from the supplies service into an observable
 * list that replaces the previous one; with the Fody attribute the swap notifies bindings.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using DrareNia.Helpers;
using DrareNia.Models;
using DrareNia.Services;
using PropertyChanged;

namespace DrareNia.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class ConsumoViewModel
    {
        public ObservableCollection<ConsumoDto> Consumos { get; set; }
        private readonly SuministrosService _suministrosService;
        public string suministro { get; set; }

        public ConsumoViewModel()
        {
            _suministrosService = ServiceProviderHelper.GetService<SuministrosService>();
        }

        /// <summary>
        /// suministro must be assigned before this call, since it is the key sent to the service.
        /// </summary>
        public async Task LoadConsumos()
        {
            var consumos = await _suministrosService.GetConsumos(suministro);
            Consumos = new ObservableCollection<ConsumoDto>(consumos);
        }
    }
}
