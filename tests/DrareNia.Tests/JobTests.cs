/*
 * Drives each feature of the app end to end: every test starts a Device, which reloads the
 * server's data from data.json on the default address and launches the app in a new temporary data
 * folder. Each test then sends text commands and checks the rendered screen text, the lines
 * collected in Device.Printed or the files written to the data folder. Some tests change
 * CompanyServer.Data or the CardPayment approval flag mid-test, as an operator would. That static
 * state, the fixed port and the environment variables are shared across the whole process, so
 * these tests depend on the assembly-wide setting in Device.cs that turns off parallel test runs.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using DrareNia.Server;
using Xunit;

namespace DrareNia.Tests;

/// <summary>Each job of the app, driven through the host stand-in as a person does.</summary>
public class JobTests
{
    /// <summary>
    /// Opens the login page and signs in by DNI and PIN. Every Device.Start reloads data.json, so
    /// this PIN still works in each test even after ProfileEditSavesTheNewPin changes it on its own
    /// server.
    /// </summary>
    private static readonly string[] Login = { "tap Mi Dordelix", "type dniEntry 45678912", "type _passwordEntry 1234", "tap Ingresar a Mi DORDELIX" };

    [Fact]
    public void FirstRunIntroShowsSixSlidesThenTheMenuForGood()
    {
        // With firstRun, Start does not write preferences.json, so the app has no record that the
        // intro was seen and opens on the slides.
        using var device = Device.Start(firstRun: true);
        var screen = device.Do();
        Assert.Contains("(SwiperPage)", screen);
        Assert.Contains("Gracias por descargar nuestra app", screen);
        // With items numbered from zero, finding [5] and not [6] pins the slide count at six.
        Assert.Contains("[5]", screen);
        Assert.DoesNotContain("[6]", screen);
        Assert.Contains("carousel mainCarouselView position 5", device.Do("tap ic_next", "tap ic_skip"));
        Assert.Contains("(MenuOpcionesPage)", device.Do("tap ic_finish"));
        // Relaunching reuses the same data folder, so going straight to the menu shows that
        // finishing the intro was stored there.
        device.Launch();
        Assert.Contains("(MenuOpcionesPage)", device.Do());
    }

    [Fact]
    public void MenuListsEightEntriesAndTheVersionCheckUpdatesOrBlocks()
    {
        // The serverData callback runs before the server starts, so the app's first version check
        // already gets "2". That is newer than the app's own version 1, which the About and
        // logging tests read, so the update alert appears.
        using var device = Device.Start(serverData: data => data.version.version = "2");
        var screen = device.Do();
        foreach (var entry in new[] { "Mi Dordelix", "Pagar mi recibo", "Agentes", "Fonoservicio", "Calcula tu consumo", "Compartir app", "Acerca Mi Dordelix", "Afiliación al Recibo Digital" })
            Assert.Contains($"\"{entry}\"", screen);
        // Together with the eight names above, the missing [8] means the menu has exactly eight
        // entries, numbered 0 to 7.
        Assert.DoesNotContain("[8]", screen);
        Assert.Contains("-- alert: App Mi DORDELIX / Hay una nueva versión disponible. ¿Desea actualizarla ahora? [Cancelar | Aceptar] --", screen);
        device.Do("answer Aceptar");
        // Accepting the update does not navigate inside the app; it hands the store link to the
        // launcher, and the device records it in Printed.
        Assert.Contains("[launcher] https://play.google.com/store/apps/details?id=com.dordelix.app", device.Printed);

        // The server reads Data.version on every request, so this change takes effect without a
        // restart. The app checks the version only at launch, which is why it is launched again.
        CompanyServer.Data.version.bloqueo = "1";
        device.Launch();
        screen = device.Do();
        Assert.Contains("-- popup MensajeBloqueo --", screen);
        // The block message comes from the server's data rather than a fixed string, so the test
        // keeps passing if data.json changes that text.
        Assert.Contains($"\"{CompanyServer.Data.version.msjbloqueo}\"", screen);
    }

    [Fact]
    public void GoingOfflineShowsSinInternetUntilOnlineAgain()
    {
        using var device = Device.Start();
        device.Do(Login);
        Assert.Contains("-- popup SinInternet --", device.Do("offline"));
        Assert.Contains("-- popup SinInternet --", device.Do("tap Reintentar"));
        // Back from the contracts opens a new menu, which checks the connection itself.
        var screen = device.Do("back");
        Assert.Contains("(MenuOpcionesPage)", screen);
        // Split returns one more piece than there are markers, so Length - 1 counts the
        // SinInternet popups on screen.
        Assert.Equal(2, screen.Split("-- popup SinInternet --").Length - 1);
        screen = device.Do("online");
        // Going online removes only one popup; the remaining one closes only when Reintentar is
        // tapped.
        Assert.Equal(1, screen.Split("-- popup SinInternet --").Length - 1);
        Assert.DoesNotContain("SinInternet", device.Do("tap Reintentar"));
    }

    [Fact]
    public void HolderLogsInWithDniAndPin()
    {
        using var device = Device.Start();
        Assert.Contains("-- alert: Advertencia / Dni y clave son requeridos. [OK] --", device.Do("tap Mi Dordelix", "tap Ingresar a Mi DORDELIX"));
        var screen = device.Do("answer OK", "type dniEntry 45678912", "type _passwordEntry 9999", "tap Ingresar a Mi DORDELIX");
        Assert.Contains("-- alert: Error / Acceso incorrecto. [OK] --", screen);
        screen = device.Do("answer OK", "type _passwordEntry 1234");
        // The trailing (password) flag shows the entry masks its text.
        Assert.Contains("entry _passwordEntry [] \"1234\" (password)", screen);
        screen = device.Do("tap BtnOjo");
        // After BtnOjo, the quote must end the line, which proves the (password) flag is gone.
        // Removing \r first lets the check pass with Windows line endings.
        Assert.Contains("entry _passwordEntry [] \"1234\"\n", screen.Replace("\r", ""));
        Assert.Contains("imagebutton BtnOjo ojo_open.png", screen);
        screen = device.Do("tap Ingresar a Mi DORDELIX");
        Assert.Contains("(PerfilPage)", screen);
        Assert.Contains("toast: Acceso correcto!", screen);
        // Both contracts appear because the server returns every supply whose dni matches the one
        // logged in.
        Assert.Contains("\"1000123\"", screen);
        Assert.Contains("\"1000456\"", screen);
    }

    [Fact]
    public async Task VisitorLogsInWithSupplyNumberToSeeTheBill()
    {
        using var device = Device.Start();
        // Picker index 1 switches the login to a supply number instead of DNI and PIN. Supply
        // 1000456 has no unpaid bills, so the app stays on this page.
        var screen = device.Do("tap Mi Dordelix", "pick clientTypePicker 1", "type suministroEntry 1000456", "tap Ingresar a Mi DORDELIX");
        Assert.Contains("toast: Suministro sin deuda.", screen);
        screen = device.Do("type suministroEntry 2000789", "tap Ingresar a Mi DORDELIX");
        Assert.Contains("(ReciboActualPage)", screen);
        Assert.Contains("toast: Login suministro correcto.", screen);
        Assert.Contains("\"ROSA ELENA TORRES VELA\"", screen);
        Assert.Contains("\"S/. 53.75\"", screen);
        // The barcode stays off screen until it is asked for.
        Assert.DoesNotContain("barcode", screen);
        Assert.Contains("barcode barcode Code39 \"2000789\"", device.Do("tap Generar código de barra"));
        device.Do("tap Descargar");
        // Descargar passes the receipt address to the launcher instead of downloading it. The
        // address is on 5080 because Device.Start builds the server with its default URL.
        Assert.Contains("[launcher] http://127.0.0.1:5080/recibos/2000789", device.Printed);
        // Fetching the same address directly checks that the server serves a plain-text receipt
        // whose first line names the contract.
        Assert.Contains("RECIBO 2000789", await new HttpClient().GetStringAsync("http://127.0.0.1:5080/recibos/2000789"));
        screen = device.Do("tap Pagar");
        Assert.Contains("(PagarReciboPage)", screen);
        // Pagar opens the payment page with the supply number already filled in.
        Assert.Contains("entry NroSuministroEntry [] \"2000789\"", screen);
    }

    [Fact]
    public void ContractMenuShowsBillHistoryAndConsumptionAndSalirEndsTheSession()
    {
        using var device = Device.Start();
        device.Do(Login);
        // Records the stack depth on the contracts page. The check after "Volver a mis contratos"
        // then proves that button went back to this page rather than pushing a new one.
        int contractsPages = device.PagesOpen;
        var screen = device.Do("tap 1000123");
        Assert.Contains("\"Suministro: 1000123\"", screen);
        foreach (var entry in new[] { "Recibo Actual", "Historial de Pagos", "Mis Consumos kW/h", "Volver a mis contratos" })
            Assert.Contains($"\"{entry}\"", screen);
        screen = device.Do("tap Historial de Pagos");
        // A paid bill stores its date as "dd/{mes} HH:mm", and {mes} becomes the bill's month.
        // Bill months count back from today, so only the day 07 is fixed and a regex is needed for
        // the month and year; the time 16:05 is shown separately.
        Assert.Matches("\"07/\\d{2}/\\d{4}\"", screen);
        Assert.Contains("\"16:05\"", screen);
        Assert.Contains("\"OFICINA PRINCIPAL\"", screen);
        Assert.Contains("\"128.40\"", device.Do("back", "tap Mis Consumos kW/h"));
        Assert.Contains("(ReciboActualPage)", device.Do("back", "tap Recibo Actual"));
        Assert.Contains("(PerfilPage)", device.Do("back", "tap Volver a mis contratos"));
        Assert.Equal(contractsPages, device.PagesOpen);
        // While the session is open, preferences.json in the data folder holds the userId; tapping
        // Salir must remove it.
        Assert.Contains("userId", File.ReadAllText(Path.Combine(device.DataFolder, "preferences.json")));
        Assert.Contains("(MenuOpcionesPage)", device.Do("tap BtnSalir"));
        Assert.DoesNotContain("userId", File.ReadAllText(Path.Combine(device.DataFolder, "preferences.json")));
    }

    [Fact]
    public void ProfileEditSavesTheNewPin()
    {
        using var device = Device.Start();
        device.Do(Login);
        // Stored for the same stack-depth check after BtnCancelar as in the contract-menu test.
        int contractsPages = device.PagesOpen;
        var screen = device.Do("tap BtnPerfil");
        Assert.Contains("entry TxtEmail [] \"juan.perez@correo.example\"", screen);
        // On the server, ActualizarUsuario overwrites the email, phone and PIN of the matching
        // user in memory.
        screen = device.Do("type TxtClave 4321", "type TxtTelefono 999888777", "tap BtnModificar");
        Assert.Contains("toast: Se actualizaron los datos con éxito.", screen);
        Assert.Contains("(PerfilPage)", device.Do("tap BtnCancelar"));
        Assert.Equal(contractsPages, device.PagesOpen);
        device.Do("tap BtnSalir", "tap Mi Dordelix", "type dniEntry 45678912", "type _passwordEntry 4321");
        // Logging in with 4321 after Salir proves the server kept the new PIN.
        Assert.Contains("(PerfilPage)", device.Do("tap Ingresar a Mi DORDELIX"));
        device.StopServer();
        // With the server stopped, the update request fails and the app shows its failure toast
        // instead of success.
        Assert.Contains("toast: No se pudo actualizar los datos.", device.Do("tap BtnPerfil", "tap BtnModificar"));
    }

    [Fact]
    public void NewAccountIsCreatedForAKnownContractOnlyOnce()
    {
        using var device = Device.Start();
        var screen = device.Do("tap Mi Dordelix", "tap Soy nuevo, CREAR CUENTA", "type TxtSuministro 1000123", "type TxtDni 41234567", "tap Validar y Continuar");
        // This contract does not go with this DNI, so validation refuses the pair; the next step
        // keeps the DNI and changes only the contract.
        Assert.Contains("toast: No existen datos del cliente con el Contrato y DNI ingresados", screen);
        screen = device.Do("type TxtSuministro 2000789", "tap Validar y Continuar");
        Assert.Contains("\"Hola, ROSA ELENA TORRES VELA\"", screen);
        // Each tap checks one more rule, in the app's order: the agreements check, then the PIN,
        // then its confirmation, then whether the two match.
        Assert.Contains("toast: Debe activar el Check de los acuerdos", device.Do("tap BtnCrearCuenta"));
        Assert.Contains("toast: Ingrese clave", device.Do("check CheckAcuerdos", "tap BtnCrearCuenta"));
        Assert.Contains("toast: Confirme clave", device.Do("type TxtClave 5678", "tap BtnCrearCuenta"));
        Assert.Contains("toast: Las claves no coinciden", device.Do("type TxtClaveRepetir 5679", "tap BtnCrearCuenta"));
        screen = device.Do("type TxtClaveRepetir 5678", "tap BtnCrearCuenta");
        Assert.Contains("toast: Se registró nuevo usuario", screen);
        Assert.Contains("(LoginPage)", screen);
        // The new account can log in at once because the server added it to its in-memory users.
        Assert.Contains("(PerfilPage)", device.Do("type dniEntry 41234567", "type _passwordEntry 5678", "tap Ingresar a Mi DORDELIX"));
        device.Do("tap BtnSalir", "tap Mi Dordelix", "tap Soy nuevo, CREAR CUENTA", "type TxtSuministro 2000789", "type TxtDni 41234567",
            "tap Validar y Continuar", "check CheckAcuerdos", "type TxtClave 1111", "type TxtClaveRepetir 1111");
        // Registering the same contract and DNI a second time is refused, since the first account
        // now exists on the server.
        Assert.Contains("toast: No se puede crear usuario, ya existe una cuenta afiliada", device.Do("tap BtnCrearCuenta"));
    }

    [Fact]
    public void RecoverPinAsksForTheEmailThenConfirmsAndGoesBack()
    {
        using var device = Device.Start();
        // Tapping with the email field empty brings the warning before anything is sent.
        var screen = device.Do("tap Mi Dordelix", "tap ¿Olvidó su clave?", "tap BtnRecuperarClave");
        Assert.Contains("(RecuperarClavePage)", screen);
        Assert.Contains("-- alert: Advertencia / Ingrese su correo [OK] --", screen);
        screen = device.Do("answer OK", "type TxtCorreo juan.perez@correo.example", "tap BtnRecuperarClave");
        Assert.Contains("-- alert: Confirmación / Se ha enviado un correo de recuperación de clave. [Cancelar | OK] --", screen);
        Assert.Contains("(LoginPage)", device.Do("answer OK"));
    }

    [Fact]
    public void BillIsPaidByCardOnlyWhenTheCardServiceApproves()
    {
        using var device = Device.Start();
        Assert.Contains("Suministro sin deuda. Gracias por ser un cliente puntual.", device.Do("tap Pagar mi recibo", "type NroSuministroEntry 1000456", "tap Continuar"));
        // From here on every step uses supply 1000123, which has three unpaid bills.
        var screen = device.Do("answer OK", "type NroSuministroEntry 1000123", "tap Continuar");
        Assert.Contains("\"Deudas Pendientes (3)\"", screen);
        // The server marks the oldest unpaid bill as the one that must be paid, so its box starts
        // ticked and cannot be cleared.
        Assert.Contains("checkbox ChkParcial [x] (disabled)", screen);
        Assert.Contains("button \"Pagar S/. 136.75\" BtnPagar", screen);
        // Ticking the debt at #2 adds 68.60, so the total goes from 136.75 to 205.35.
        Assert.Contains("button \"Pagar S/. 205.35\" BtnPagar", device.Do("check ChkParcial#2"));
        Assert.Contains("Ingrese DNI.", device.Do("tap BtnPagar"));
        screen = device.Do("answer OK", "type EntryDNI 45678912", "tap BtnPagar");
        Assert.Contains("-- popup VisaTyC --", screen);
        Assert.Contains("webview webViewTyC https://", screen);
        // Cancelling the terms popup leaves the user on the detail page without paying.
        Assert.Contains("(PagarReciboDetallePage)", device.Do("tap Cancelar"));
        screen = device.Do("tap BtnPagar", "tap Aceptar");
        Assert.Contains("(VisaPage)", screen);
        Assert.Contains("\"Total a pagar: S/. 205.35\"", screen);
        // Device.Start turns card approval off, so the card service denies this authorization and
        // the app shows the issuer-refusal message.
        screen = device.Do("type TxtTarjeta 4551708161768059", "type TxtVencimiento 03/30", "type TxtCvv 123", "tap BtnPagar");
        Assert.Contains("-- alert: Error / Operación Denegada. Contactar con entidad emisora de su tarjeta. [OK] --", screen);

        // The approval flag is static and the server reads it on each authorization, so this takes
        // effect on the next tap. The card fields keep their values, so tapping BtnPagar again
        // retries the same card.
        CardPayment.ApproveAuthorizations(true);
        screen = device.Do("answer OK", "tap BtnPagar");
        Assert.Contains("(ConstanciaPagoPage)", screen);
        // The card service keeps the first six and last four digits of the number. A 16-digit
        // number therefore gets 16 - 10 = 6 asterisks.
        Assert.Contains("\"455170******8059\"", screen);
        Assert.Contains("\"205.35\"", screen);
        Assert.Contains("\"PEN\"", screen);
        Assert.Contains("\"1000123\"", screen);
        Assert.Contains("\"341198210\"", screen);
        // The receipt's date and time come from the moment of payment, so only their format is
        // checked.
        Assert.Matches("\"Fecha y Hora: \\d{2}/\\d{2}/\\d{4} \\d{2}:\\d{2}:\\d{2}\"", screen);
        screen = device.Do("tap Ir a inicio", "tap Pagar mi recibo", "type NroSuministroEntry 1000123", "tap Continuar");
        // Asking again for the same supply now shows no debt, because the server marked the paid
        // periods as paid.
        Assert.Contains("Suministro sin deuda.", screen);
        device.Do("answer OK", "back");
        // Append builds a new sequence, so the shared Login array is not changed. The history
        // shows the payment centre the server records for card payments.
        Assert.Contains("\"PAGO CON TARJETA\"", device.Do(Login.Append("tap 1000123").Append("tap Historial de Pagos").ToArray()));
    }

    [Fact]
    public void AgentsMapShowsTheUnitsAgentsAndTheTappedOnesDetails()
    {
        using var device = Device.Start();
        // DEVICE_LOCATION applies to the whole process, so the finally block clears it to keep
        // later tests from starting at this position.
        Environment.SetEnvironmentVariable("DEVICE_LOCATION", "-3.76,-73.26");
        try { Assert.Contains("map _map camera -3.76, -73.26 zoom 15", device.Do("tap Agentes")); }
        finally { Environment.SetEnvironmentVariable("DEVICE_LOCATION", null); }
        var screen = device.Do("pick PickerSede Iquitos", "pick PickerUnidad Zona centro", "tap Filtrar");
        Assert.Contains("picker PickerUnidad [*Zona centro* | Zona punchana]", screen);
        Assert.Contains("map _map camera -3.7502, -73.2471 zoom 15; pins: Agente plaza de armas (-3.7491, -73.2445); Bodega san martín (-3.7502, -73.2471)", screen);
        // The agent's details panel stays closed until a pin is tapped or the handle is dragged
        // up.
        Assert.DoesNotContain("DATOS DEL AGENTE", screen);
        Assert.Contains("\"DATOS DEL AGENTE\"", device.Do("drag Toca para ver información del agente 0 -200"));
        // A short downward drag closes the panel again.
        Assert.DoesNotContain("DATOS DEL AGENTE", device.Do("drag DATOS DEL AGENTE 0 30"));
        screen = device.Do("tap Agente plaza de armas");
        Assert.Contains("\"DATOS DEL AGENTE\"", screen);
        Assert.Contains("\"Jr. Próspero 210\"", screen);
        Assert.Contains("\"Lunes a sábado de 8:00 a 20:00\"", screen);
        Assert.Contains("stacklayout MovableContent moved 0,-30", device.Do("drag DATOS DEL AGENTE 0 -30"));
        // Scrolling the panel and then scrolling back to 0 closes it.
        Assert.DoesNotContain("DATOS DEL AGENTE", device.Do("scroll DATOS DEL AGENTE 120", "scroll DATOS DEL AGENTE 0"));
    }

    [Fact]
    public void FonoservicioListsTheServersPhoneLines()
    {
        using var device = Device.Start();
        var screen = device.Do("tap Fonoservicio");
        Assert.Contains("\"Emergencias 24 horas\"", screen);
        Assert.Contains("\"(065) 251-000\"", screen);
        Assert.Contains("\"Fonoservicio Yurimaguas\"", screen);
    }

    [Fact]
    public void CalculatorTotalsEachRowAndTheDayInKwhAndSoles()
    {
        using var device = Device.Start();
        var screen = device.Do("tap Calcula tu consumo");
        Assert.Contains("\"Televisor\"", screen);
        Assert.Contains("\"Potencia Watts: 100.00 w\"", screen);
        // The second row (100 W): 2 sets for 5 hours is 1 kWh, S/. 0.53 a day.
        device.Do("tap +#2", "tap +#2", "tap +#3", "tap +#3", "tap +#3", "tap +#3", "tap +#3", "tap -#0");
        // Calling Do with no commands just reads the current screen.
        screen = device.Do();
        Assert.Contains("\"Total Consumo: 1.00 kW/h\"", screen);
        Assert.Contains("\"1.00 kW/h\"", screen);
        Assert.Contains("\"S/. 0.53\"", screen);
        // -#0 is tapped on a counter that is still at zero; the screen must not show -1.
        Assert.DoesNotContain("\"-1\"", screen);
    }

    [Fact]
    public void ShareHandsTheTextToTheShareSheet()
    {
        using var device = Device.Start();
        device.Do("tap Compartir app");
        // The share sheet's text and link arrive in Printed instead of on a screen.
        Assert.Contains("[share] Compartir texto: ¡Descarga el app Mi Dordelix y consulta tus recibos y muchas cosas más! - https://www.dordelix.example", device.Printed);
    }

    [Fact]
    public void AboutOpensWithTheAppsNameAndVersion()
    {
        using var device = Device.Start();
        var screen = device.Do("tap Acerca Mi Dordelix");
        Assert.Contains("(AcercaPage)", screen);
        Assert.Contains("\"Mi DORDELIX\"", screen);
        Assert.Contains("\"Versión 1.0.1 (1)\"", screen);
    }

    [Fact]
    public void DigitalReceiptEnrolmentLooksUpTheCustomerAndEnrols()
    {
        using var device = Device.Start();
        // A seven-digit DNI is rejected.
        var screen = device.Do("tap Afiliación al Recibo Digital", "type TxtNroIdentidad 4567891");
        Assert.Contains("-- alert: Advertencia / DNI inválido. [OK] --", screen);
        screen = device.Do("answer OK", "type TxtNroSuministro 1234567");
        Assert.Contains("Nro. de suministro es inválido.", screen);
        screen = device.Do("answer OK", "type TxtNroSuministro 1000123", "type TxtNroIdentidad 45678912");
        // Once the DNI has eight digits, the names are looked up and filled in: given names in one
        // field, maternal surname in another.
        Assert.Contains("entry TxtNombreCompleto [] \"JUAN CARLOS\"", screen);
        Assert.Contains("entry TxtApMaterno [] \"RAMOS\"", screen);
        // Each missing field is reported in turn, in the order the app checks them.
        Assert.Contains("Correo electrónico es requerido", device.Do("tap BtnAfiliar"));
        Assert.Contains("Celular es requerido", device.Do("answer OK", "type TxtCorreo juan.perez@correo.example", "tap BtnAfiliar"));
        Assert.Contains("Relación con el titular es requerido", device.Do("answer OK", "type TxtCelular 987654321", "tap BtnAfiliar"));
        Assert.Contains("Debe aceptar la autorización de uso de datos personales.", device.Do("answer OK", "pick CboRelacionTitular 0", "tap BtnAfiliar"));
        Assert.Contains("Debe aceptar los Términos y Condiciones.", device.Do("answer OK", "check ChkDatosPersonales", "tap BtnAfiliar"));
        screen = device.Do("answer OK", "check ChkTyC", "tap BtnAfiliar");
        Assert.Contains("-- alert: Confirmación / Cliente afiliado correctamente. [OK] --", screen);
        // The contract now has an active enrolment, so the lookup rejects it as already
        // registered.
        Assert.Contains("Nro. de suministro ya se encuentra registrado.", device.Do("answer OK", "type TxtNroSuministro 1000123"));

        // Added straight to the shared data, a supply with a ten-digit contract and no other
        // fields shows that enrolment accepts the longer number format.
        CompanyServer.Data.suministros.Add(new Suministro { CONTRATO = 4100000001, recibos = new() });
        screen = device.Do("answer OK", "type TxtNroSuministro 4100000001", "type TxtNroIdentidad 45678912", "type TxtCorreo juan.perez@correo.example",
            "type TxtCelular 987654321", "pick CboRelacionTitular 0", "tap BtnAfiliar");
        Assert.Contains("-- alert: Confirmación / Cliente afiliado correctamente. [OK] --", screen);
    }

    [Fact]
    public void DroppedEnrolmentIsRenewedThroughThePopupAndHelpAndTermsOpen()
    {
        using var device = Device.Start();
        var screen = device.Do("tap Afiliación al Recibo Digital", "tap ¿Donde ver número de suministro?");
        Assert.Contains("-- popup VerNroSuministro --", screen);
        // Pinching to 6 leaves the image at scale 4. A single tap keeps both the scale and the
        // move.
        Assert.Contains("image recibo.png scale 4 moved 40,-20", device.Do("pinch recibo.png 6", "drag recibo.png 40 -20", "tap recibo.png"));
        // A double tap restores the image; the line ends right after its name, with no scale and
        // no move.
        Assert.Contains("image recibo.png\n", device.Do("doubletap recibo.png").ReplaceLineEndings("\n"));
        device.Do("tap BtnCerrar", "tap Términos y Condiciones.");
        Assert.Contains("[launcher] https://www.recibo-portal.example/app-afiliacion-recibo-digital/terminos-condiciones", device.Printed);
        screen = device.Do("type TxtNroSuministro 2000789", "type TxtNroIdentidad 41234567", "type TxtCorreo rosa.torres@correo.example",
            "type TxtCelular 965432187", "pick CboRelacionTitular 0", "check ChkDatosPersonales", "check ChkTyC", "tap BtnAfiliar");
        // The data holds a dropped enrolment for this contract and DNI. The server answers such an
        // enrolment with -2, and the app offers to renew it.
        Assert.Contains("-- popup VolverAfiliarCliente --", screen);
        // Answering Sí reactivates the dropped enrolment instead of creating a new one.
        Assert.Contains("-- alert: Confirmación / Cliente afiliado correctamente. [OK] --", device.Do("tap BtnSi"));

        screen = device.Do("answer OK", "pick CboTipoDoc RUC", "type TxtNroIdentidad 2012345678");
        // A RUC needs eleven digits, so the ten-digit one is rejected.
        Assert.Contains("RUC inválido.", screen);
        screen = device.Do("answer OK", "type TxtNroIdentidad 20123456789");
        Assert.Contains("entry TxtRazonSocialRuc [] \"COMERCIAL AMAZONICA S.A.C.\"", screen);
        // For a RUC, the company name comes from the registry, but the representative field stays
        // empty.
        Assert.Contains("entry TxtRepresentanteRuc [] \"\"", screen);
    }

    [Fact]
    public void StartLogsToTheConsoleAndToSyslogOverUdp()
    {
        // Port 0 lets the system pick a free UDP port. Device's static constructor already points
        // SYSLOG_HOST at 127.0.0.1.
        using var listener = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        var console = new StringWriter();
        var original = Console.Out;
        // Set before Device.Start so the app launched inside sends its log to this listener.
        Environment.SetEnvironmentVariable("SYSLOG_PORT", ((IPEndPoint)listener.Client.LocalEndPoint!).Port.ToString());
        Console.SetOut(console);
        try
        {
            using var device = Device.Start();
            // The ten-second limit makes the test fail instead of waiting forever if no datagram
            // arrives.
            var received = listener.ReceiveAsync().WaitAsync(TimeSpan.FromSeconds(10)).GetAwaiter().GetResult();
            string message = Encoding.UTF8.GetString(received.Buffer);
            // "<14>1 " is a syslog header. Priority 14 is facility 1 (user) times 8 plus severity
            // 6 (informational), and 1 is the protocol version.
            Assert.StartsWith("<14>1 ", message);
            Assert.Contains(" MyApp ", message);
            Assert.Contains("Versión de la app: 1", message);
            Assert.Contains("INF - Versión de la app: 1", console.ToString());
        }
        finally
        {
            // Console output and SYSLOG_PORT are shared across the process, so both are restored
            // for the tests that run after this one.
            Console.SetOut(original);
            Environment.SetEnvironmentVariable("SYSLOG_PORT", null);
        }
    }
}
