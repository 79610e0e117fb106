/*
 * Holds one payment response for a receipt view; setting it raises change notification through the
 * Fody attribute.
 */
using DrareNia.Models;
using PropertyChanged;

namespace DrareNia.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class ConstanciaPagoViewModel
    {
        public VisaResponseDto visaResponseDto { get; set; }

        public ConstanciaPagoViewModel()
        {
            
        }
    }
}
