using LitJson;

/// <summary>
/// Reads a Google Play purchase out of a Unity IAP receipt: the receipt's Payload holds the
/// purchase as a JSON string under "json". A product with no receipt leaves both values null.
/// </summary>
public class GooglePurchaseData
{
    public class PurchaseJson
    {
        public string productId;
        public string autoRenewing;
    }

    public PurchaseJson json = new PurchaseJson();

    public GooglePurchaseData(string receipt)
    {
        if (string.IsNullOrEmpty(receipt))
        {
            return;
        }

        JsonData payload = JsonMapper.ToObject((string)JsonMapper.ToObject(receipt)["Payload"]);
        JsonData purchase = JsonMapper.ToObject((string)payload["json"]);
        json.productId = (string)purchase["productId"];
        json.autoRenewing = purchase["autoRenewing"].ToString();
    }
}
