/*
 * Billing result codes: error kinds counted from NO_ERROR = 0 to UNKNOWN = 8, purchase outcomes,
 * and a three-way subscription answer.
 */
namespace TabTale
{
    public enum BillerErrors
    {
        NO_ERROR = 0,
        PURCHASING_UNAVAILABLE,
        ATTEMPTING_TO_PURCHASE_PRODUCT_WITH_SAME_RECEIPT,
        PAYMENT_DECLINED,
        PRODUCT_UNAVAILABLE,
        REMOTE_VALIDATION_FAILED,
        APP_NOT_KNOWN,
        NO_PRODUCTS_AVAILABLE,
        UNKNOWN
    }

    public enum PurchaseIAPResultCode
    {
        Success = 0,
        Cancelled = 1,
        Failed = 2,
    }

    public enum SubscriptionItemInfoResult
    {
        /// <summary>
        /// True is 0, so a default SubscriptionItemInfoResult reads as True.
        /// </summary>
        True = 0,
        False = 1,
        Unsupported = 2,
    }
}
