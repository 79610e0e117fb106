/*
 * Builds a consumption calculator: LoadArtefactos turns each appliance from the artefactos service
 * into an item with its name and power and zero quantity and time, and four commands step an
 * item's quantity or time. The two grand totals are sums over all items, recomputed on every read,
 * so every path here that changes an item or the list raises their notifications.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using DrareNia.Models;
using DrareNia.Services;
using DrareNia.Helpers;

namespace DrareNia.ViewModels
{
    public class CalculaConsumosViewModel : INotifyPropertyChanged
    {
        public CalculaConsumosViewModel()
        {
            _artefactosService = ServiceProviderHelper.GetService<ArtefactosService>();

            IncrementCommand = new Command<ConsumoItemViewModel>(Increment);
            DecrementCommand = new Command<ConsumoItemViewModel>(Decrement);
            IncrementTimeCommand = new Command<ConsumoItemViewModel>(IncrementTime);
            DecrementTimeCommand = new Command<ConsumoItemViewModel>(DecrementTime);
        }

        private readonly ArtefactosService _artefactosService;
        private ObservableCollection<ConsumoItemViewModel> _consumos = new ObservableCollection<ConsumoItemViewModel>();
        public ObservableCollection<ConsumoItemViewModel> Consumos
        {
            get => _consumos;
            set
            {
                // ObservableCollection keeps reference equality, so only assigning the same
                // instance is skipped.
                if (Equals(_consumos, value))
                    return;
                _consumos = value;
                // Totals depend on the new list, so bindings are told to read them again.
                OnPropertyChanged(nameof(TotalAcumuladoConsumo));
                OnPropertyChanged(nameof(TotalAcumuladoPagar));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Summed over all items on each read; an empty list gives 0.
        /// </summary>
        public double TotalAcumuladoConsumo => Consumos.Sum(c => c.TotalConsumo);
        public double TotalAcumuladoPagar => Consumos.Sum(c => c.TotalPagar);


        public async Task LoadArtefactos()
        {
            List<ArtefactoDto> lstArtefactos = await _artefactosService.GetAll();
            List<ConsumoItemViewModel> lstConsumos = new List<ConsumoItemViewModel>();
            // An empty service result still replaces Consumos with an empty collection, so both
            // totals become 0.
            if (lstArtefactos.Any())
            {
                foreach (ArtefactoDto item in lstArtefactos)
                {
                    ConsumoItemViewModel res = new ConsumoItemViewModel();
                    res.Nombre = item.vAparato;
                    res.Potencia = item.dPotenciaW;
                    lstConsumos.Add(res);
                }
            }

            Consumos = new ObservableCollection<ConsumoItemViewModel>(lstConsumos);
        }

        public ICommand IncrementCommand { get; }
        public ICommand DecrementCommand { get; }
        public ICommand IncrementTimeCommand { get; }
        public ICommand DecrementTimeCommand { get; }

        /// <summary>
        /// The item notifies only its own properties, and this view model does not subscribe to
        /// them, so each command raises the grand totals itself.
        /// </summary>
        private void Increment(ConsumoItemViewModel consumo)
        {
            consumo.Cantidad++;
            OnPropertyChanged(nameof(TotalAcumuladoConsumo));
            OnPropertyChanged(nameof(TotalAcumuladoPagar));
        }

        private void Decrement(ConsumoItemViewModel consumo)
        {
            // The guard stops quantity at 0; at 0 nothing changes and no notification is raised.
            if (consumo.Cantidad > 0)
            {
                consumo.Cantidad--;
                OnPropertyChanged(nameof(TotalAcumuladoConsumo));
                OnPropertyChanged(nameof(TotalAcumuladoPagar));
            }
        }

        private void IncrementTime(ConsumoItemViewModel consumo)
        {
            consumo.Tiempo++;
            OnPropertyChanged(nameof(TotalAcumuladoConsumo));
            OnPropertyChanged(nameof(TotalAcumuladoPagar));
        }

        private void DecrementTime(ConsumoItemViewModel consumo)
        {
            // Time likewise never goes below 0 through this command.
            if (consumo.Tiempo > 0)
            {
                consumo.Tiempo--;
                OnPropertyChanged(nameof(TotalAcumuladoConsumo));
                OnPropertyChanged(nameof(TotalAcumuladoPagar));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name when none is passed, as in the
        /// Consumos setter.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
