/*
 * Prepares the partial payments of a supply for checkout. LoadParciales reads them from
 * userSuministroDto and locks in every period other than the current one. UpdatePagarTotal then
 * sums the checked amounts into PagarTotal.
 */
using PropertyChanged;
using DrareNia.Models;
using System.Collections.ObjectModel;

namespace DrareNia.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class PagarReciboDetalleViewModel
    {
        public ObservableCollection<PARCIAL> parciales { get; set; }

        public UserSuministroDto userSuministroDto { get; set; }

        public decimal PagarTotal { get; set; }

        public PagarReciboDetalleViewModel()
        {

        }

        public void LoadParciales() {
            var parciales = userSuministroDto.PARCIALES;
            // With two or more partials, each one whose Periodo differs from the current yyyyMM is
            // checked and disabled. A single partial is left as it came.
            if(parciales.Count > 1) {
                parciales.ForEach(item =>
                {
                    if(item.Periodo != DateTime.Now.ToString("yyyyMM"))
                    {
                        item.IsChecked = true;
                        item.IsEnabled = false;
                    }
                });
            }
            
            // The local variable shadows the property, so this line sets the bound property. The
            // same item objects the DTO holds are reused.
            this.parciales = new ObservableCollection<PARCIAL>(parciales);
            UpdatePagarTotal();
        }

        /// <summary>
        /// Call again after any IsChecked change. Each Importe goes through Convert.ToDecimal.
        /// </summary>
        public void UpdatePagarTotal()
        {
            // Calcula el total de los items marcados
            PagarTotal = parciales
                .Where(p => p.IsChecked)
                .Sum(p => Convert.ToDecimal(p.Importe));
        }
    }
}
