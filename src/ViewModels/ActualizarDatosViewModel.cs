/*
 * Keeps an observable list of supply strings and a command that removes the string given as its
 * parameter from that list, so bound views update as entries go.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using PropertyChanged;

namespace DrareNia.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class ActualizarDatosViewModel
    {
        public ObservableCollection<string> Suministros { get; set; } = new ObservableCollection<string>();
        public ICommand EliminarSuministroCommand { get; }

        public ActualizarDatosViewModel()
        {
            EliminarSuministroCommand = new Command<string>(EliminarSuministro);
        }

        private void EliminarSuministro(string suministro)
        {
            // Only the first equal entry goes per call; an absent value changes nothing.
            if (Suministros.Contains(suministro))
            {
                Suministros.Remove(suministro);
            }
        }
    }
}
