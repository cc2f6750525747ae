/*
 * Holds the purchase verification route and the request field names for store, user id, receipt,
 * signature, price and currency, kept as compile-time constants.
 */
namespace AlroRex.Sdk.Services.Payment
{
    public class PaymentContants
    {
        public const string PAYMENT_ROUTE = "/payment/iap/verify";
        public const string STORE_FIELD = "store";
        public const string USER_ID_FIELD = "user_id";
        public const string RECEIPT_FIELD = "receipt";
        public const string SIGNATURE_FIELD = "signature";
        public const string PRICE_FIELD = "price";
        public const string CURRENCY_FIELD = "currency";
    }
}
