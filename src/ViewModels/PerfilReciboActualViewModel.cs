/*
 * Holds a single supply identifier with property-change notification woven in.
 */
using PropertyChanged;

namespace DrareNia.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class PerfilReciboActualViewModel
    {
        public string suministro { get; set; }

        public PerfilReciboActualViewModel()
        {

        }
    }
}
