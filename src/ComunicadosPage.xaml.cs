/*
 * Shows a list of notices in a CollectionView: the constructor loads one notice, and the filter
 * button swaps in a new collection of three. Each swap goes through the Comunicados property,
 * which raises a change notice, and the list's ItemsSource is then also pointed directly at the
 * new collection.
 */
using Microsoft.Maui.Controls;
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace DrareNia
{
    public partial class ComunicadosPage : ContentPage
    {
        /// <summary>
        /// Backing field, null until the constructor assigns it.
        /// </summary>
        private ObservableCollection<Comunicado> _comunicados;
        public ObservableCollection<Comunicado> Comunicados
        {
            get => _comunicados;
            set
            {
                // ObservableCollection does not override Equals, so this compares references:
                // assigning the same instance returns silently, but a new collection with
                // identical items still raises a notice.
                if (Equals(_comunicados, value))
                {
                    return;
                }

                _comunicados = value;
                // With no argument, the caller's member name, Comunicados, is passed as the
                // property name.
                OnPropertyChanged();
            }
        }

        public ComunicadosPage()
        {
            InitializeComponent();

            // Initialize with some default Communicado items
            Comunicados = new ObservableCollection<Comunicado>
            {
                new Comunicado
                {
                    Titulo = "INTERRUPCIÓN DEL SERVICIO ELÉCTRICO POR FUERZA MAYOR – PROVINCIA DE PICOTA - SAN MARTIN",
                    Fecha = "27/09/2022 10:46:48",
                    Descripcion = "CalvaTia S.A. en cumplimiento a lo dispuesto en la Ley de Concesiones Eléctricas, Decreto Ley N° 25844, artículo 87, informa a sus clientes, autoridades y público en general de la provincia de Picota, distritos y localidades en la región San Martin, que el día domingo 25 de setiembre del 2022, a las 16:20 horas, ..."
                }
            };

            // Initialize the CollectionView with the list of Comunicado items
            CollectionViewComunicados.ItemsSource = Comunicados;
        }

        private void OnFiltrarClicked(object sender, EventArgs e)
        {
            // Replaces the whole collection rather than changing the current one, so the earlier
            // item is dropped and the list shows only these three.
            Comunicados = new ObservableCollection<Comunicado>
            {
                new Comunicado
                {
                    Titulo = "INTERRUPCIÓN DEL SERVICIO ELÉCTRICO POR FUERZA MAYOR – PROVINCIA DE PICOTA - SAN MARTIN",
                    Fecha = "27/09/2022 10:46:48",
                    Descripcion = "CalvaTia S.A. en cumplimiento a lo dispuesto en la Ley de Concesiones Eléctricas, Decreto Ley N° 25844, artículo 87, informa a sus clientes, autoridades y público en general de la provincia de Picota, distritos y localidades en la región San Martin, que el día domingo 25 de setiembre del 2022, a las 16:20 horas, ..."
                },
                new Comunicado
                {
                    Titulo = "INTERRUPCIÓN DEL SERVICIO ELÉCTRICO POR FUERZA MAYOR – PROVINCIA DE PICOTA - SAN MARTIN",
                    Fecha = "27/09/2022 10:46:48",
                    Descripcion = "CalvaTia S.A. en cumplimiento a lo dispuesto en la Ley de Concesiones Eléctricas, Decreto Ley N° 25844, artículo 87, informa a sus clientes, autoridades y público en general de la provincia de Picota, distritos y localidades en la región San Martin, que el día domingo 25 de setiembre del 2022, a las 16:20 horas, ..."
                },
                new Comunicado
                {
                    Titulo = "INTERRUPCIÓN DEL SERVICIO ELÉCTRICO POR FUERZA MAYOR – PROVINCIA DE PICOTA - SAN MARTIN",
                    Fecha = "27/09/2022 10:46:48",
                    Descripcion = "CalvaTia S.A. en cumplimiento a lo dispuesto en la Ley de Concesiones Eléctricas, Decreto Ley N° 25844, artículo 87, informa a sus clientes, autoridades y público en general de la provincia de Picota, distritos y localidades en la región San Martin, que el día domingo 25 de setiembre del 2022, a las 16:20 horas, ..."
                }
            };

            // Needed because the list still holds the previous collection, and setting the
            // property above does not repoint ItemsSource.
            CollectionViewComunicados.ItemsSource = Comunicados;
        }
        /// <summary>
        /// Plain data holder without change notification, so editing a field of an item already
        /// shown does not refresh the list; Fecha stays as text and is never parsed.
        /// </summary>
        public class Comunicado
        {
            public string Titulo { get; set; }
            public string Fecha { get; set; }
            public string Descripcion { get; set; }
        }
    }
}
