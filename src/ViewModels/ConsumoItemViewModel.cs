/*
 * Models one appliance row whose quantity and time drive a derived consumption and amount;
 * changing either raises notifications for itself and both totals.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DrareNia.ViewModels
{
    public class ConsumoItemViewModel : INotifyPropertyChanged
    {
        private int _cantidad;
        private int _tiempo;

        public string Nombre { get; set; }
        public double Potencia { get; set; }

        public int Cantidad
        {
            get => _cantidad;
            set
            {
                // Only real changes notify, so setting the same value does not refresh bindings.
                if (_cantidad != value)
                {
                    _cantidad = value;
                    OnPropertyChanged();
                    OnPropertyChanged(nameof(TotalConsumo));
                    OnPropertyChanged(nameof(TotalPagar));
                }
            }
        }

        public int Tiempo
        {
            get => _tiempo;
            set
            {
                if (_tiempo != value)
                {
                    _tiempo = value;
                    OnPropertyChanged();
                    OnPropertyChanged(nameof(TotalConsumo));
                    OnPropertyChanged(nameof(TotalPagar));
                }
            }
        }

        /// <summary>
        /// Product of quantity, time and power over 1000; e.g. 2 units, time 5 and power 100 give
        /// 2*5*100/1000 = 1.0, and TotalPagar is then 1.0 * 0.5265 = 0.5265.
        /// </summary>
        public double TotalConsumo => (Cantidad * Tiempo * Potencia) / 1000;
        public double TotalPagar => TotalConsumo * 0.5265;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
