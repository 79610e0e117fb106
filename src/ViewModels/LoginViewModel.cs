using System.ComponentModel;
using PropertyChanged;

namespace DrareNia.ViewModels
{
    /// <summary>
    /// Model View del comportamiento de la página de "Login".
    /// Se crea para mejorar la escalabilidad de los desarrollos
    /// y para almacenar variables que se comparten entre páginas 
    /// de manera transversal
    /// </summary>
    public class LoginViewModel : INotifyPropertyChanged
    {

        private bool _isPassword = true;
        public bool IsPassword
        {
            get { return _isPassword; }
            set
            {
                // Equal values raise no event, so toggling the same state twice in a row does not
                // redraw the bound entry.
                if(_isPassword != value)
                {
                    _isPassword = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsPassword)));
                }
            }
        }

        /// <summary>
        /// Declaring this event by hand gives the weaver an existing event to use, and the
        /// IsPassword setter raises it itself.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
