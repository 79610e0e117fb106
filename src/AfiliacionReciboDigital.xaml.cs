/*
 * Drives a registration form with two layouts, one for a personal identity number (DNI) and one
 * for a company tax number (RUC). Leaving the identity field or the supply-number field sends a
 * lookup to the shared services, and each lookup turns the submit button on or off. The button
 * therefore reflects whichever check finished last. Submitting checks the fields of the visible
 * layout, builds one ClienteCrearDto and sends it, then handles the reply codes. Both the
 * document-type switch and the post-submit reset clear the fields and swap the layouts. Every
 * other handler only moves the floating placeholder labels or passes keyboard focus along the
 * form.
 */
using CommunityToolkit.Maui.Core.Platform;
using CommunityToolkit.Maui.Views;
using DrareNia.Helpers;
using DrareNia.Models;
using DrareNia.Services;

namespace DrareNia;

public partial class AfiliacionReciboDigital : ContentPage
{
    /// <summary>
    /// Validates the entered supply number against the backend when that field loses focus;
    /// resolved once in the constructor and kept for the page's lifetime.
    /// </summary>
    private readonly SuministrosService _suministrosService;
    /// <summary>
    /// Looks up names by DNI or company name by RUC, and sends the affiliation and re-affiliation
    /// requests.
    /// </summary>
    private readonly ClientesService _clientesService;

    /// <summary>
    /// Services come from ServiceProviderHelper rather than constructor parameters, so the page can
    /// be built with a plain parameterless new.
    /// </summary>
    public AfiliacionReciboDigital()
	{
		InitializeComponent();
        // Both lookups happen after InitializeComponent; no handler in this class reads these
        // fields before then.
        _suministrosService = ServiceProviderHelper.GetService<SuministrosService>();
        _clientesService = ServiceProviderHelper.GetService<ClientesService>();
    }

    /// <summary>
    /// Each time the page is shown, the document-type picker is put back on its first entry.
    /// </summary>
    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Setting the index can raise CboTipoDoc_SelectedIndexChanged, which sets the identity
        // length limit and which field groups are visible.
        CboTipoDoc.SelectedIndex = 0;
    }

    /// <summary>
    /// async void because it is a tap handler; any failure to launch is caught here so it cannot
    /// escape to the UI thread.
    /// </summary>
    private async void OnTermsAndConditionsTapped(object sender, EventArgs e)
    {
        try
        {
            // Hands the terms-and-conditions address to the platform launcher, which opens it
            // outside the app.
            await Microsoft.Maui.ApplicationModel.Launcher.OpenAsync(new Uri("https://www.recibo-portal.example/app-afiliacion-recibo-digital/terminos-condiciones"));
        }
        catch (Exception ex)
        {
            // A failure is only written to the console; the user sees no alert.
            System.Console.WriteLine($"Error al abrir enlace de Términos y condiciones: {ex.Message}");
        }
    }

    /// <summary>
    /// Shows a popup that explains where to find the supply number; nothing is read back from it.
    /// </summary>
    private void OnVerNroSuministroTapped(object sender, EventArgs e)
    {
        this.ShowPopup(new VerNroSuministro());
    }

    /// <summary>
    /// Runs whenever the document type changes and resets the form for the new type, since identity
    /// length and required fields differ between DNI and RUC.
    /// </summary>
    private void CboTipoDoc_SelectedIndexChanged(object sender, EventArgs e)
    {
        var picker = (Picker)sender;

        // The old identity and supply numbers are cleared because a number typed for one type no
        // longer fits the other's length limit.
        TxtNroIdentidad.Text = string.Empty;
        TxtNroSuministro.Text = string.Empty;
        // The "DNI" text is the only selection that yields the personal layout; any other selected
        // item gets the company layout.
        if (picker.SelectedItem.ToString() == "DNI")
        {
            TxtNroIdentidad.MaxLength = 8;

            GridNombres.IsVisible = true;
            GridRazonSocial.IsVisible = false;
            GridApPaterno.IsVisible = true;
            GridRepresentante.IsVisible = false;
            GridMaterno.IsVisible = true;
            GridDniRepresentante.IsVisible = false;

            // Only the fields of the layout now shown are cleared; the hidden layout keeps its
            // text, but submission reads only the visible layout's fields.
            TxtNombreCompleto.Text = string.Empty;
            TxtCorreo.Text = string.Empty;
            TxtApPaterno.Text = string.Empty;
            TxtCelular.Text = string.Empty;
            TxtApMaterno.Text = string.Empty;
            CboRelacionTitular.SelectedIndex = -1;
        }
        else
        {
            // A RUC has 11 digits, so the entry cap rises from 8 to 11.
            TxtNroIdentidad.MaxLength = 11;

            GridNombres.IsVisible = false;
            GridRazonSocial.IsVisible = true;
            GridApPaterno.IsVisible = false;
            GridRepresentante.IsVisible = true;
            GridMaterno.IsVisible = false;
            GridDniRepresentante.IsVisible = true;

            TxtRazonSocialRuc.Text = string.Empty;
            TxtCorreoRuc.Text = string.Empty;
            TxtRepresentanteRuc.Text = string.Empty;
            TxtCelularRuc.Text = string.Empty;
            TxtDniRepresentanteRuc.Text = string.Empty;
        }
    }

    /// <summary>
    /// Runs when the identity field loses focus: it settles the placeholder label, then looks up
    /// the holder's data by DNI or RUC and fills the read-back fields.
    /// </summary>
    private async void TxtNroIdentidad_Unfocused(object sender, FocusEventArgs e)
    {
        // The label stays raised and small when there is text, and drops back to full size when
        // the field is blank.
        if (!string.IsNullOrWhiteSpace(TxtNroIdentidad.Text))
        {
            lblPlaceholder.FontSize = 12;
            await lblPlaceholder.TranslateTo(0, -20, 80, Easing.Linear);
        }
        else
        {
            lblPlaceholder.FontSize = 14;
            await lblPlaceholder.TranslateTo(0, 0, 80, Easing.Linear);
        }

        // The button is turned off before any lookup, so a changed identity number needs a fresh
        // successful lookup before submitting is possible again.
        SetBtnAfiliarEnabled(false);

        // A blank field ends here with the button still disabled and no alert shown.
        if (string.IsNullOrWhiteSpace(TxtNroIdentidad.Text))
        {
            return;
        }

        // The length check counts the untrimmed text, for example "1234567" (7 characters) fails
        // for DNI and clears the three name fields.
        if (CboTipoDoc.SelectedItem.ToString() == "DNI" && !string.IsNullOrEmpty(TxtNroIdentidad.Text) && TxtNroIdentidad.Text.Length != 8)
        {
            TxtNombreCompleto.Text = string.Empty;
            TxtApPaterno.Text = string.Empty;
            TxtApMaterno.Text = string.Empty;
            await DisplayAlert("Advertencia", "DNI inválido.", "OK");
            return;
        }
        // Same rule for RUC: any length other than 11 clears the company name and representative
        // and warns.
        if (CboTipoDoc.SelectedItem.ToString() == "RUC" && !string.IsNullOrEmpty(TxtNroIdentidad.Text) && TxtNroIdentidad.Text.Length != 11)
        {
            TxtRazonSocialRuc.Text = string.Empty;
            TxtRepresentanteRuc.Text = string.Empty;
            await DisplayAlert("Advertencia", "RUC inválido.", "OK");
            return;
        }

        // A loading popup covers the wait; it is closed right after the service call in both
        // branches.
        var _loading = new Loading();
        this.ShowPopup(_loading);

        if (CboTipoDoc.SelectedItem.ToString() == "DNI")
        {
            // Trimmed text goes to the service even though the length checks above counted the
            // untrimmed text.
            var respuesta = await _clientesService.ConsultarDni(TxtNroIdentidad.Text.Trim());

            // The popup closes before the reply is inspected, so a null reply still removes it; a
            // null reply then shows nothing and leaves the button disabled.
            _loading?.Close();
            if (respuesta != null)
            {
                // All three name parts must be present to accept the lookup; if any one is
                // missing, the fields are left as they were and the button stays off.
                if (!string.IsNullOrWhiteSpace(respuesta.value.nombres) && !string.IsNullOrEmpty(respuesta.value.primerApellido) && !string.IsNullOrEmpty(respuesta.value.segundoApellido))
                {
                    TxtNombreCompleto.Text = respuesta.value.nombres;
                    TxtApPaterno.Text = respuesta.value.primerApellido;
                    TxtApMaterno.Text = respuesta.value.segundoApellido;
                    SetBtnAfiliarEnabled(true);

                    #region Animación lblPlaceholder
                    // The Focused handlers ignore their arguments, so calling them with null
                    // simply raises the placeholder labels above the newly filled text.
                    TxtNombreCompleto_Focused(null, null);
                    TxtApPaterno_Focused(null, null);
                    TxtApMaterno_Focused(null, null);
                    #endregion
                }
                else
                {
                    SetBtnAfiliarEnabled(false);
                }
            }
        }
        else
        {
            // RUC path: only the company name comes back from this lookup.
            var respuesta = await _clientesService.ConsultarRuc(TxtNroIdentidad.Text.Trim());

            _loading?.Close();
            if (respuesta != null)
            {
                // A blank company name in the reply counts as a failed lookup and keeps submission
                // disabled.
                if (!string.IsNullOrWhiteSpace(respuesta.value.razonSocial))
                {
                    TxtRazonSocialRuc.Text = respuesta.value.razonSocial;
                    // The RUC lookup gives no representative, so the user types one in.
                    TxtRepresentanteRuc.Text = string.Empty;
                    SetBtnAfiliarEnabled(true);

                    #region Animación lblPlaceholder
                    // Raises both labels, including the representative's, even though the
                    // representative field was just emptied.
                    TxtRazonSocialRuc_Focused(null, null);
                    TxtRepresentanteRuc_Focused(null, null);
                    #endregion
                }
                else
                {
                    SetBtnAfiliarEnabled(false);
                }
            }
        }
    }

    /// <summary>
    /// Runs when the supply-number field loses focus: it settles its placeholder and, for a
    /// plausible length, asks the backend whether that supply can be affiliated.
    /// </summary>
    private async void TxtNroSuministro_Unfocused(object sender, FocusEventArgs e)
    {
        if (!string.IsNullOrWhiteSpace(TxtNroSuministro.Text))
        {
            lblPlaceholderSuministro.FontSize = 12;
            await lblPlaceholderSuministro.TranslateTo(0, -20, 80, Easing.Linear);
        }
        else
        {
            lblPlaceholderSuministro.FontSize = 14;
            await lblPlaceholderSuministro.TranslateTo(0, 0, 80, Easing.Linear);
        }

        // Only an empty string returns early; whitespace-only text passes here and then falls into
        // the length check below.
        if (string.IsNullOrEmpty(TxtNroSuministro.Text))
        {
            return;
        }
        // Accepted lengths are 7 to 10 characters, for example "1234567" is checked while "123456"
        // goes straight to the error alert.
        if (!string.IsNullOrWhiteSpace(TxtNroSuministro.Text) && TxtNroSuministro.Text.Length >= 7 && TxtNroSuministro.Text.Length <= 10)
        {
            var _loading = new Loading();
            this.ShowPopup(_loading);

            // The reply code in value.nroSuministro decides the outcome, not the number itself.
            var respuesta = await _suministrosService.ValidarNroSuministro(TxtNroSuministro.Text.Trim());

            _loading?.Close();
            // A null reply or status false both show the same generic error and disable the
            // button.
            if (respuesta != null && respuesta.status)
            {
                // A code of 0 means already registered and -1 means invalid; both disable
                // submission.
                if (respuesta.value.nroSuministro == 0)
                {
                    await DisplayAlert("Advertencia", "Nro. de suministro ya se encuentra registrado.", "OK");
                    SetBtnAfiliarEnabled(false);
                }
                else if (respuesta.value.nroSuministro == -1)
                {
                    await DisplayAlert("Advertencia", "Nro. de suministro es inválido.", "OK");
                    SetBtnAfiliarEnabled(false);
                }
                else if (respuesta.value.nroSuministro == 1)
                {
                    // Only code 1 enables the button; any other code shows nothing and leaves the
                    // button as it was.
                    SetBtnAfiliarEnabled(true);
                }
            }
            else
            {
                await DisplayAlert("Error", "Ocurrió un error al consultar suministro.", "OK");
                SetBtnAfiliarEnabled(false);
            }

        }
        else
        {
            await DisplayAlert("Error", "Ocurrió un error al consultar suministro.", "OK");
            SetBtnAfiliarEnabled(false);
        }
    }

    /// <summary>
    /// Keeps the enabled state and the colour in step: the brand colour when enabled, gray when
    /// disabled.
    /// </summary>
    private void SetBtnAfiliarEnabled(bool value)
    {
        BtnAfiliar.IsEnabled = value;
        if (value)
        {
            BtnAfiliar.BackgroundColor = Color.FromArgb("#0f63ac");
        }
        else
        {
            BtnAfiliar.BackgroundColor = Colors.Gray;
        }
    }

    /// <summary>
    /// Submits the form: it checks fields in a fixed order and stops at the first missing one with
    /// a specific alert, then sends one request and handles its reply codes.
    /// </summary>
    private async void BtnAfiliar_Clicked(object sender, EventArgs e)
    {
        // The identity and supply numbers are required for both document types and are checked
        // first.
        if (string.IsNullOrWhiteSpace(TxtNroIdentidad.Text))
        {
            await DisplayAlert("Advertencia", "Número de identidad es requerido", "OK");
            return;
        }
        if (string.IsNullOrWhiteSpace(TxtNroSuministro.Text))
        {
            await DisplayAlert("Advertencia", "Número de suministro es requerido", "OK");
            return;
        }

        // Only the fields of the visible layout are required; the hidden layout's fields are never
        // checked.
        if (CboTipoDoc.SelectedItem.ToString() == "DNI")
        {
            if (string.IsNullOrWhiteSpace(TxtNombreCompleto.Text))
            {
                await DisplayAlert("Advertencia", "Nombre completo es requerido", "OK");
                return;
            }
            if (string.IsNullOrWhiteSpace(TxtCorreo.Text))
            {
                await DisplayAlert("Advertencia", "Correo electrónico es requerido", "OK");
                return;
            }

            if (string.IsNullOrWhiteSpace(TxtApPaterno.Text))
            {
                await DisplayAlert("Advertencia", "Apellido paterno es requerido", "OK");
                return;
            }

            if (string.IsNullOrWhiteSpace(TxtCelular.Text))
            {
                await DisplayAlert("Advertencia", "Celular es requerido", "OK");
                return;
            }

            if (string.IsNullOrWhiteSpace(TxtApMaterno.Text))
            {
                await DisplayAlert("Advertencia", "Apellido materno es requerido", "OK");
                return;
            }

            if (CboRelacionTitular.SelectedItem is null)
            {
                await DisplayAlert("Advertencia", "Relación con el titular es requerido", "OK");
                return;
            }
        }
        else
        {
            if (string.IsNullOrWhiteSpace(TxtRazonSocialRuc.Text))
            {
                await DisplayAlert("Advertencia", "Razón social es requerido", "OK");
                return;
            }
            if (string.IsNullOrWhiteSpace(TxtCorreoRuc.Text))
            {
                await DisplayAlert("Advertencia", "Correo electrónico es requerido", "OK");
                return;
            }

            if (string.IsNullOrWhiteSpace(TxtRepresentanteRuc.Text))
            {
                await DisplayAlert("Advertencia", "Nombre del representante es requerido", "OK");
                return;
            }

            if (string.IsNullOrWhiteSpace(TxtCelularRuc.Text))
            {
                await DisplayAlert("Advertencia", "Celular es requerido", "OK");
                return;
            }
            if (string.IsNullOrWhiteSpace(TxtDniRepresentanteRuc.Text))
            {
                await DisplayAlert("Advertencia", "DNI del representante es requerido", "OK");
                return;
            }
        }

        // Both consent checkboxes are checked only after all fields are filled, so a missing field
        // is reported before a missing consent.
        if (!ChkDatosPersonales.IsChecked)
        {
            await DisplayAlert("Advertencia", "Debe aceptar la autorización de uso de datos personales.", "OK");
            return;
        }

        if (!ChkTyC.IsChecked)
        {
            await DisplayAlert("Advertencia", "Debe aceptar los Términos y Condiciones.", "OK");
            return;
        }

        // Each document type fills only its own DTO members; the other type's members are left at
        // their defaults.
        var crearClienteDto = new ClienteCrearDto();

        var tipoDoc = CboTipoDoc.SelectedItem.ToString();
        if (tipoDoc == "DNI")
        {
            crearClienteDto.nombreCompleto = TxtNombreCompleto.Text.Trim();
            crearClienteDto.apellidoPaterno = TxtApPaterno.Text.Trim();
            crearClienteDto.apellidoMaterno = TxtApMaterno.Text.Trim();
            crearClienteDto.relacionTitular = CboRelacionTitular.SelectedItem.ToString();
            crearClienteDto.correo = TxtCorreo.Text.Trim();
            crearClienteDto.celular = TxtCelular.Text.Trim();
        }
        else
        {
            crearClienteDto.razonSocial = TxtRazonSocialRuc.Text.Trim();
            crearClienteDto.representante = TxtRepresentanteRuc.Text.Trim();
            crearClienteDto.nroDocumentoRepresentante = TxtDniRepresentanteRuc.Text.Trim();
            crearClienteDto.correo = TxtCorreoRuc.Text.Trim();
            crearClienteDto.celular = TxtCelularRuc.Text.Trim();
        }

        // The document type is sent as a number: 1 for DNI, 2 for anything else (RUC).
        crearClienteDto.tipoDocumento = tipoDoc == "DNI" ? 1 : 2;
        crearClienteDto.nroDocumento = TxtNroIdentidad.Text.Trim();
        // The supply number is parsed as a 64-bit integer from the trimmed text.
        crearClienteDto.nroSuministro = Convert.ToInt64(TxtNroSuministro.Text.Trim());

        // The e-mail recipient is the same address the user typed, so the confirmation goes to the
        // applicant.
        crearClienteDto.para = crearClienteDto.correo;
        crearClienteDto.asunto = "Afiliación Recibo Digital DORDELIX";


        // A loading popup covers the affiliation request and is closed before any reply alert.
        var _loading = new Loading();
        this.ShowPopup(_loading);

        var respuesta = await _clientesService.AfiliarCliente(crearClienteDto);

        _loading?.Close();

        // Reply codes: a positive value means affiliated, -1 means already registered, and -2
        // offers re-affiliation; 0 or values below -2 show no alert.
        if (respuesta != null && respuesta.status)
        {
            if (respuesta.value > 0)
            {
                await DisplayAlert("Confirmación", "Cliente afiliado correctamente.", "OK");
            }
            else if (respuesta.value == -1)
            {
                await DisplayAlert("Confirmación", "Cliente ya se encuentra registrado.", "OK");
            }
            else if (respuesta.value == -2)
            {
                // The -2 case asks the user through a popup whether to re-affiliate this document
                // and supply pair.
                var volverAfiliarPopup = new VolverAfiliarCliente();
                var resultPopup = await this.ShowPopupAsync(volverAfiliarPopup);

                // Only a popup result of "1" continues; a null result or any other value skips the
                // second request silently.
                if (resultPopup != null && resultPopup.ToString() == "1")
                {
                    // Re-affiliation sends only the document number and the supply number as text,
                    // not the full DTO; only a status of true with value 1 counts as success.
                    var resultApi = await _clientesService.VolverAfiliarCliente(crearClienteDto.nroDocumento, crearClienteDto.nroSuministro.ToString());
                    if(resultApi != null && resultApi.status && resultApi.value == 1)
                    {
                        await DisplayAlert("Confirmación", "Cliente afiliado correctamente.", "OK");
                    }
                    else
                    {
                        await DisplayAlert("Error", "Ocurrió un error al intentar volver afiliar.", "OK");
                    }
                }
            }
        }
        else
        {
            // A failed or null reply shows the service message as the alert body, which may be
            // null when the reply itself is null.
            await DisplayAlert("Error", respuesta?.msg, "OK");
        }

        // The form is cleared after every path that reaches this point, including errors and a
        // declined re-affiliation, but not after a failed check that returned early.
        LimpiarDatos();
    }

    /// <summary>
    /// Resets the form for the current document type without changing that type, repeating the
    /// layout and clearing logic of CboTipoDoc_SelectedIndexChanged.
    /// </summary>
    private void LimpiarDatos()
    {
        TxtNroIdentidad.Text = string.Empty;
        TxtNroSuministro.Text = string.Empty;

        // The placeholder labels and consent checkboxes are not touched here, so labels raised
        // above earlier text stay raised.
        if (CboTipoDoc.SelectedItem.ToString() == "DNI")
        {
            TxtNroIdentidad.MaxLength = 8;

            GridNombres.IsVisible = true;
            GridRazonSocial.IsVisible = false;
            GridApPaterno.IsVisible = true;
            GridRepresentante.IsVisible = false;
            GridMaterno.IsVisible = true;
            GridDniRepresentante.IsVisible = false;

            TxtNombreCompleto.Text = string.Empty;
            TxtCorreo.Text = string.Empty;
            TxtApPaterno.Text = string.Empty;
            TxtCelular.Text = string.Empty;
            TxtApMaterno.Text = string.Empty;
            CboRelacionTitular.SelectedIndex = -1;
        }
        else
        {
            TxtNroIdentidad.MaxLength = 11;

            GridNombres.IsVisible = false;
            GridRazonSocial.IsVisible = true;
            GridApPaterno.IsVisible = false;
            GridRepresentante.IsVisible = true;
            GridMaterno.IsVisible = false;
            GridDniRepresentante.IsVisible = true;

            TxtRazonSocialRuc.Text = string.Empty;
            TxtCorreoRuc.Text = string.Empty;
            TxtRepresentanteRuc.Text = string.Empty;
            TxtCelularRuc.Text = string.Empty;
            TxtDniRepresentanteRuc.Text = string.Empty;
        }
    }

    /// <summary>
    /// The Completed handlers move focus along the form: identity, supply, then e-mail, phone and,
    /// for RUC, the representative's DNI.
    /// </summary>
    private void TxtNroIdentidad_Completed(object sender, EventArgs e)
    {
        TxtNroSuministro.Focus();
    }

    private void TxtNroSuministro_Completed(object sender, EventArgs e)
    {
        // GridNombres being visible marks the DNI layout, so it decides which e-mail field comes
        // next.
        if (GridNombres.IsVisible)
        {
            TxtCorreo.Focus();
        }
        else
        {
            TxtCorreoRuc.Focus();
        }
    }

    private void TxtCorreoRuc_Completed(object sender, EventArgs e)
    {
        TxtCelularRuc.Focus();
    }

    private void TxtCelularRuc_Completed(object sender, EventArgs e)
    {
        TxtDniRepresentanteRuc.Focus();
    }

    /// <summary>
    /// The last RUC field hides the keyboard instead of moving on; the returned task is not
    /// awaited, so the handler returns at once.
    /// </summary>
    private void TxtDniRepresentanteRuc_Completed(object sender, EventArgs e)
    {
        ((Entry)sender).HideKeyboardAsync(CancellationToken.None);
    }

    private void TxtCorreo_Completed(object sender, EventArgs e)
    {
        TxtCelular.Focus();
    }

    /// <summary>
    /// The last DNI field in the chain, its phone number, also just hides the keyboard without
    /// awaiting.
    /// </summary>
    private void TxtCelular_Completed(object sender, EventArgs e)
    {
        ((Entry)sender).HideKeyboardAsync(CancellationToken.None);
    }

    /// <summary>
    /// Focused handlers all raise their label by 20 units over 80 ms and shrink it to size 12; the
    /// animation is started but not awaited.
    /// </summary>
    private void TxtNroIdentidad_Focused(object sender, FocusEventArgs e)
    {
        lblPlaceholder.FontSize = 12;
        lblPlaceholder.TranslateTo(0, -20, 80, Easing.Linear);
    }
    private void TxtNroSuministro_Focused(object sender, FocusEventArgs e)
    {
        lblPlaceholderSuministro.FontSize = 12;
        lblPlaceholderSuministro.TranslateTo(0, -20, 80, Easing.Linear);
    }

    /// <summary>
    /// Also called with null arguments after a DNI lookup, which is safe because neither argument
    /// is read.
    /// </summary>
    private void TxtNombreCompleto_Focused(object sender, FocusEventArgs e)
    {
        lblPlaceholderNombreCompleto.FontSize = 12;
        lblPlaceholderNombreCompleto.TranslateTo(0, -20, 80, Easing.Linear);
    }
    /// <summary>
    /// Unfocused handlers share one rule: text present keeps the label raised, blank text returns
    /// it to rest at size 14.
    /// </summary>
    private async void TxtNombreCompleto_Unfocused(object sender, FocusEventArgs e)
    {
        if (!string.IsNullOrWhiteSpace(TxtNombreCompleto.Text))
        {
            lblPlaceholderNombreCompleto.FontSize = 12;
            await lblPlaceholderNombreCompleto.TranslateTo(0, -20, 80, Easing.Linear);
        }
        else
        {
            lblPlaceholderNombreCompleto.FontSize = 14;
            await lblPlaceholderNombreCompleto.TranslateTo(0, 0, 80, Easing.Linear);
        }
    }

    private void TxtCorreo_Focused(object sender, FocusEventArgs e)
    {
        lblPlaceholderCorreo.FontSize = 12;
        lblPlaceholderCorreo.TranslateTo(0, -20, 80, Easing.Linear);
    }
    private async void TxtCorreo_Unfocused(object sender, FocusEventArgs e)
    {
        if (!string.IsNullOrWhiteSpace(TxtCorreo.Text))
        {
            lblPlaceholderCorreo.FontSize = 12;
            await lblPlaceholderCorreo.TranslateTo(0, -20, 80, Easing.Linear);
        }
        else
        {
            lblPlaceholderCorreo.FontSize = 14;
            await lblPlaceholderCorreo.TranslateTo(0, 0, 80, Easing.Linear);
        }
    }

    private void TxtApPaterno_Focused(object sender, FocusEventArgs e)
    {
        lblPlaceholderApPaterno.FontSize = 12;
        lblPlaceholderApPaterno.TranslateTo(0, -20, 80, Easing.Linear);
    }
    private async void TxtApPaterno_Unfocused(object sender, FocusEventArgs e)
    {
        if (!string.IsNullOrWhiteSpace(TxtApPaterno.Text))
        {
            lblPlaceholderApPaterno.FontSize = 12;
            await lblPlaceholderApPaterno.TranslateTo(0, -20, 80, Easing.Linear);
        }
        else
        {
            lblPlaceholderApPaterno.FontSize = 14;
            await lblPlaceholderApPaterno.TranslateTo(0, 0, 80, Easing.Linear);
        }
    }

    private void TxtCelular_Focused(object sender, FocusEventArgs e)
    {
        lblPlaceholderCelular.FontSize = 12;
        lblPlaceholderCelular.TranslateTo(0, -20, 80, Easing.Linear);
    }
    private async void TxtCelular_Unfocused(object sender, FocusEventArgs e)
    {
        if (!string.IsNullOrWhiteSpace(TxtCelular.Text))
        {
            lblPlaceholderCelular.FontSize = 12;
            await lblPlaceholderCelular.TranslateTo(0, -20, 80, Easing.Linear);
        }
        else
        {
            lblPlaceholderCelular.FontSize = 14;
            await lblPlaceholderCelular.TranslateTo(0, 0, 80, Easing.Linear);
        }
    }

    private void TxtApMaterno_Focused(object sender, FocusEventArgs e)
    {
        lblPlaceholderApMaterno.FontSize = 12;
        lblPlaceholderApMaterno.TranslateTo(0, -20, 80, Easing.Linear);
    }
    private async void TxtApMaterno_Unfocused(object sender, FocusEventArgs e)
    {
        if (!string.IsNullOrWhiteSpace(TxtApMaterno.Text))
        {
            lblPlaceholderApMaterno.FontSize = 12;
            await lblPlaceholderApMaterno.TranslateTo(0, -20, 80, Easing.Linear);
        }
        else
        {
            lblPlaceholderApMaterno.FontSize = 14;
            await lblPlaceholderApMaterno.TranslateTo(0, 0, 80, Easing.Linear);
        }
    }

    /// <summary>
    /// The relation picker follows the same floating-label pattern as the text entries.
    /// </summary>
    private void CboRelacionTitular_Focused(object sender, FocusEventArgs e)
    {
        lblPlaceholderRelacionTitular.FontSize = 12;
        lblPlaceholderRelacionTitular.TranslateTo(0, -20, 80, Easing.Linear);
    }
    /// <summary>
    /// The picker's test is whether an item is selected, since it has no text to check.
    /// </summary>
    private async void CboRelacionTitular_Unfocused(object sender, FocusEventArgs e)
    {
        if (CboRelacionTitular.SelectedItem is not null)
        {
            lblPlaceholderRelacionTitular.FontSize = 12;
            await lblPlaceholderRelacionTitular.TranslateTo(0, -20, 80, Easing.Linear);
        }
        else
        {
            lblPlaceholderRelacionTitular.FontSize = 14;
            await lblPlaceholderRelacionTitular.TranslateTo(0, 0, 80, Easing.Linear);
        }
    }

    /// <summary>
    /// Called with null arguments after a successful RUC lookup to raise the company-name label.
    /// </summary>
    private void TxtRazonSocialRuc_Focused(object sender, FocusEventArgs e)
    {
        lblPlaceholderRazonSocialRuc.FontSize = 12;
        lblPlaceholderRazonSocialRuc.TranslateTo(0, -20, 80, Easing.Linear);
    }
    private async void TxtRazonSocialRuc_Unfocused(object sender, FocusEventArgs e)
    {
        if (!string.IsNullOrWhiteSpace(TxtRazonSocialRuc.Text))
        {
            lblPlaceholderRazonSocialRuc.FontSize = 12;
            await lblPlaceholderRazonSocialRuc.TranslateTo(0, -20, 80, Easing.Linear);
        }
        else
        {
            lblPlaceholderRazonSocialRuc.FontSize = 14;
            await lblPlaceholderRazonSocialRuc.TranslateTo(0, 0, 80, Easing.Linear);
        }
    }

    private void TxtCorreoRuc_Focused(object sender, FocusEventArgs e)
    {
        lblPlaceholderCorreoRuc.FontSize = 12;
        lblPlaceholderCorreoRuc.TranslateTo(0, -20, 80, Easing.Linear);
    }
    private async void TxtCorreoRuc_Unfocused(object sender, FocusEventArgs e)
    {
        if (!string.IsNullOrWhiteSpace(TxtCorreoRuc.Text))
        {
            lblPlaceholderCorreoRuc.FontSize = 12;
            await lblPlaceholderCorreoRuc.TranslateTo(0, -20, 80, Easing.Linear);
        }
        else
        {
            lblPlaceholderCorreoRuc.FontSize = 14;
            await lblPlaceholderCorreoRuc.TranslateTo(0, 0, 80, Easing.Linear);
        }
    }

    private void TxtDniRepresentanteRuc_Focused(object sender, FocusEventArgs e)
    {
        lblPlaceholderDniRepresentanteRuc.FontSize = 12;
        lblPlaceholderDniRepresentanteRuc.TranslateTo(0, -20, 80, Easing.Linear);
    }
    private async void TxtDniRepresentanteRuc_Unfocused(object sender, FocusEventArgs e)
    {
        if (!string.IsNullOrWhiteSpace(TxtDniRepresentanteRuc.Text))
        {
            lblPlaceholderDniRepresentanteRuc.FontSize = 12;
            await lblPlaceholderDniRepresentanteRuc.TranslateTo(0, -20, 80, Easing.Linear);
        }
        else
        {
            lblPlaceholderDniRepresentanteRuc.FontSize = 14;
            await lblPlaceholderDniRepresentanteRuc.TranslateTo(0, 0, 80, Easing.Linear);
        }
    }

    /// <summary>
    /// Called with null arguments after a RUC lookup so the label sits raised above the field the
    /// user must now fill.
    /// </summary>
    private void TxtRepresentanteRuc_Focused(object sender, FocusEventArgs e)
    {
        lblPlaceholderRepresentanteRuc.FontSize = 12;
        lblPlaceholderRepresentanteRuc.TranslateTo(0, -20, 80, Easing.Linear);
    }
    private async void TxtRepresentanteRuc_Unfocused(object sender, FocusEventArgs e)
    {
        if (!string.IsNullOrWhiteSpace(TxtRepresentanteRuc.Text))
        {
            lblPlaceholderRepresentanteRuc.FontSize = 12;
            await lblPlaceholderRepresentanteRuc.TranslateTo(0, -20, 80, Easing.Linear);
        }
        else
        {
            lblPlaceholderRepresentanteRuc.FontSize = 14;
            await lblPlaceholderRepresentanteRuc.TranslateTo(0, 0, 80, Easing.Linear);
        }
    }

    private void TxtCelularRuc_Focused(object sender, FocusEventArgs e)
    {
        lblPlaceholderCelularRuc.FontSize = 12;
        lblPlaceholderCelularRuc.TranslateTo(0, -20, 80, Easing.Linear);
    }
    private async void TxtCelularRuc_Unfocused(object sender, FocusEventArgs e)
    {
        if (!string.IsNullOrWhiteSpace(TxtCelularRuc.Text))
        {
            lblPlaceholderCelularRuc.FontSize = 12;
            await lblPlaceholderCelularRuc.TranslateTo(0, -20, 80, Easing.Linear);
        }
        else
        {
            lblPlaceholderCelularRuc.FontSize = 14;
            await lblPlaceholderCelularRuc.TranslateTo(0, 0, 80, Easing.Linear);
        }
    }
}
