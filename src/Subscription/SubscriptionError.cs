namespace Subscription
{
    /// <summary>
    /// A failed call. Error.Value holds the server's error code name (see SubscriptionErrorCode) or,
    /// when the request itself failed, the connection error text.
    /// </summary>
    public class SubscriptionError
    {
        public ErrorValue Error = new ErrorValue();

        public class ErrorValue
        {
            public string Value = string.Empty;

            public bool IsEqual(SubscriptionErrorCode code)
            {
                return Value == code.ToString();
            }
        }
    }
}
