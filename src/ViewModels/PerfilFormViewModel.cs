/*
 * Holds the user record that a profile form binds to, with notifications woven in.
 */
using DrareNia.Models;
using PropertyChanged;

namespace DrareNia.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class PerfilFormViewModel
    {
        public UserDto userDto { get; set; }

        public PerfilFormViewModel()
        {

        }        
    }
}
