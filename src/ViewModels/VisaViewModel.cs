/*
 * Holds only a payable total, with property-change notification woven in.
 */
using PropertyChanged;

namespace DrareNia.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class VisaViewModel
    {
        public decimal PagarTotal { get; set; }
        public VisaViewModel()
        {

        }        
    }
}
