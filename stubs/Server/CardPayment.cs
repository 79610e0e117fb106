// Stand-in for the card-payment service, a billing service that is not rebuilt: it issues the
// security token for the configured user and answers every authorization as denied, with an action
// code, unless a test's own call to ApproveAuthorizations has set it to approve. No setting, start
// option or data file can make it approve.
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;

namespace DrareNia.Server;

public static class CardPayment
{
    private static readonly HashSet<string> Tokens = new();
    private static volatile bool _approve;

    /// <summary>For a test's own use only: whether authorizations are approved from now on.</summary>
    public static void ApproveAuthorizations(bool approve) => _approve = approve;

    public static void Map(RouteGroupBuilder visa)
    {
        visa.MapGet("/security", (HttpRequest request) =>
        {
            var account = CompanyServer.Data.cardPayment;
            string expected = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes($"{account.username}:{account.password}"));
            if (request.Headers.Authorization.ToString() != expected) return Results.Unauthorized();
            string token = Guid.NewGuid().ToString("N");
            lock (Tokens) Tokens.Add(token);
            return Results.Json(new { accessToken = token });
        });
        visa.MapPost("/authorization", (HttpRequest request, JsonObject body) =>
        {
            lock (Tokens)
                if (!Tokens.Contains(request.Headers.Authorization.ToString())) return Results.Unauthorized();
            var order = body["order"]!;
            var card = body["card"]!;
            string cardNumber = (string)card["cardNumber"] ?? "";
            string masked = cardNumber.Length > 10 ? cardNumber[..6] + new string('*', cardNumber.Length - 10) + cardNumber[^4..] : cardNumber;
            var now = DateTime.Now;
            if (!_approve)
            {
                // Denied: an expired card gets its own code, any other card the issuer's refusal.
                bool expired = int.TryParse((string)card["expirationMonth"], out int month) && int.TryParse((string)card["expirationYear"], out int year)
                    && new DateTime(2000 + year % 100, Math.Clamp(month, 1, 12), 1).AddMonths(1) <= now;
                string code = expired ? "101" : "190";
                return Results.Json(new
                {
                    errorCode = 400, errorMessage = "NOT AUTHORIZED",
                    header = new { ecoreTransactionUUID = Guid.NewGuid().ToString(), ecoreTransactionDate = new DateTimeOffset(now).ToUnixTimeMilliseconds(), millis = 120 },
                    data = new { ACTION_CODE = code, ACTION_DESCRIPTION = expired ? "Tarjeta vencida" : "Denegada" }
                }, statusCode: 400);
            }
            return Results.Json(new
            {
                order = new
                {
                    transactionId = now.Ticks.ToString(CultureInfo.InvariantCulture), purchaseNumber = (string)order["purchaseNumber"],
                    amount = (decimal)order["amount"], currency = (string)order["currency"], authorizationCode = now.ToString("HHmmss", CultureInfo.InvariantCulture)
                },
                fulfillment = new { merchantId = CompanyServer.Data.cardPayment.merchantId },
                dataMap = new { CARD = masked, ACTION_CODE = "000", NRO_CUOTA = "0", TRANSACTION_DATE = now.ToString("yyMMddHHmmss", CultureInfo.InvariantCulture) }
            });
        });
    }
}
