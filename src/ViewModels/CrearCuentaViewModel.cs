/*
 * Fetches the client supply data for a DNI from the supplies service and keeps the first record
 * for binding.
 */
using System;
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
    public class CrearCuentaViewModel
    {
        public CrearCuentaViewModel()
        {
            _suministrosService = ServiceProviderHelper.GetService<SuministrosService>();
        }

        public SuministroDto suministroDto { get; set; }
        public string dni { get; set; }
        public string suministro { get; set; }
        private readonly SuministrosService _suministrosService;

        public async Task LoadCliente()
        {
            // dni must be set first; an empty result makes the [0] index throw, and extra records
            // are ignored.
            suministroDto = (await _suministrosService.GetAll(dni))[0];
        }
    }
}
