/*
 * Drives a slide carousel: the constructor fills Items with six fixed slides, and the view binds
 * CurrentPosition, from which IsFirstPage and IsLastPage are computed. As a BindableObject, the
 * class raises change notices by hand. Each setter therefore also announces the computed flags
 * that read its value.
 */
using System.Collections.ObjectModel;

namespace DrareNia.ViewModels
{
    public class SwiperViewModel : BindableObject
    {
        private ObservableCollection<ItemSwiper> _items;
        public ObservableCollection<ItemSwiper> Items
        {
            get => _items;
            set
            {
                // Assigning the same reference, or null over null, returns without any
                // notification.
                if (Equals(this._items, value))
                    return;

                this._items = value;

                // IsLastPage reads Items.Count, so it must be re-announced whenever the collection
                // is swapped. IsFirstPage does not depend on Items.
                OnPropertyChanged(nameof(IsLastPage));
                OnPropertyChanged(nameof(Items));
            }
        }

        public SwiperViewModel()
        {
            // Six slides, so IsLastPage becomes true at position 5. Each Background is a hex
            // colour string, and the last slide has an empty Image.
            Items = new ObservableCollection<ItemSwiper>
            {
                new ItemSwiper()
                {
                    Image = "mielor.png",
                    Title = "Bienvenido a Mi DORDELIX",
                    Description = "El app de Energía Andina S.A.",
                    Background = "#067dc1"
                },
                new ItemSwiper()
                {
                    Image = "reciboselor.png",
                    Title = "Consulta tus recibos",
                    Description = "más facil, más sencillo",
                    Background = "#19ada1"
                },
                new ItemSwiper()
                {
                    Image = "tarjeta.png",
                    Title = "Realiza tus pagos usando tu tarjeta de crédito o débito",
                    Description = string.Empty,
                    Background = "#fbda4f"
                },
                new ItemSwiper()
                {
                    Image = "agentes.png",
                    Title = "Agentes autorizados de pago",
                    Description = "Evita largas colas y obtén un buen servicio",
                    Background = "#067dc1"
                },
                new ItemSwiper()
                {
                    Image = "push.png",
                    Title = "Noticias y Comunicados",
                    Description = "Te mantendremos informado sobre nuestras actividades, cortes de servicios",
                    Background = "#da2536"
                },
                 new ItemSwiper()
                {
                    Image = "",
                    Title = "Gracias por descargar nuestra app",
                    Description = "¡Energía Andina S.A. en tus manos!",
                    Background = "#1bada2"
                }
            };
        }
        

        /// <summary>
        /// Starts at 0, so IsFirstPage is true before any swipe.
        /// </summary>
        private int _currentPosition;

        public int CurrentPosition
        {
            get => _currentPosition;
            set
            {
                if (_currentPosition == value)
                    return;

                _currentPosition = value;

                // Both flags read CurrentPosition. For example, moving from 4 to 5 with six items
                // turns IsLastPage true and leaves IsFirstPage false.
                OnPropertyChanged(nameof(IsFirstPage));
                OnPropertyChanged(nameof(IsLastPage));
                OnPropertyChanged(nameof(CurrentPosition));
            }
        }

        public bool IsFirstPage => CurrentPosition == 0;

        /// <summary>
        /// Re-evaluated on each read. Adding to or removing from the existing collection raises no
        /// IsLastPage notice; only swapping Items does.
        /// </summary>
        public bool IsLastPage => CurrentPosition == (Items.Count - 1);
    }

    /// <summary>
    /// Plain data for one slide, without change notification, so edits after binding do not refresh
    /// the view.
    /// </summary>
    public class ItemSwiper
    {
        public string Image { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Background { get; set; }
    }
}
