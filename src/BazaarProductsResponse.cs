/*
 * Defines shapes for the stores and for cosmetics. These cover the Bazaar and Google Play product
 * lists and purchases, avatar catalog data and avatar purchase, chest purchase results, and a
 * token refresh reply. BazaarPurchaseRequest and PlayStorePurchaseRequest both send a productId
 * with a purchaseToken, and their responses report gemsPurchased and gemsUsed. Avatar data is
 * split: AvatarStaticData holds cost, discount and the player and town hall levels required, while
 * SalableAvatarsResponse lists only ids.
 */
using System.Collections.Generic;
using UnityEngine;

public class AvatarStaticData
{
    public int id;
    public string name;
    public bool active;
    public bool free;
    public int gemCost;
    public int playerLevel;
    public int townHallLevel;
    public int discountPercent;
}

/// <summary>
/// Keeps marketPrice, marketPriceDiscount and price as separate ints, with sku as a string naming
/// the product.
/// </summary>
public class BazaarProduct
{
    public int gemCount;
    public string marketDescription;
    public int marketPrice;
    public int marketPriceDiscount;
    public string marketTitle;
    public int price;
    public string sku;
    public string unit;
}

public class BazaarProductsResponse : DefaultResponse
{
    public List<BazaarProduct> products;
}

public class BazaarPurchaseInfoResponse : GeneralWebSocketMessage
{
    public int consumptionState;
    public string developerPayload;
    public string kind;
    public int purchaseState;
    public long purchaseTime;
}

public class BazaarPurchaseRequest : GeneralWebSocketMessage
{
    public string productId;
    public string purchaseToken;
}

public class BazaarPurchaseResponse : DefaultResponse
{
    public bool consumed;
    public long creationDate;
    public int gemsPurchased;
    public int gemsUsed;
    public string purchaseToken;
    public bool refunded;
    public string sku;
}

public class GetAllSKUsRequest : DefaultResponse
{
    public BazaarProduct[] bazaarProducts;
}

/// <summary>
/// Carries the same product text and gem count as BazaarProduct, keyed by productId, but has no
/// price fields.
/// </summary>
public class GooglePlayProductStaticData{
    public string productId;
    public int gemCount;
    public int marketPriceDiscount;
    public string marketTitle;
    public string marketDescription;
}

public class GooglePlayProductsResponse : DefaultResponse {
    public List<GooglePlayProductStaticData> products;

}

public class GooglePlayStorePurchaseResponse : DefaultResponse{
    public int gemsPurchased;
    public int gemsUsed;
}

public class PlayStorePurchaseRequest : GeneralWebSocketMessage{
    public string productId;
    public string purchaseToken;
}

public class PurchaseAvatarRequest : DefaultResponse
{
    public int avatarId;
}

public class PurchaseChestResponse : DefaultResponse
{
    public int playerPurchasedGem;
    public int playerUsedGem;
    public List<string> rewards;
}

/// <summary>
/// Has the same fields as AuthenticationResponse minus refreshToken, and does not derive from
/// GeneralWebSocketMessage.
/// </summary>
public class RefreshTokenResponse
{
    public string accessToken;
    public int expiresIn;
    public string scope;
    public string tokenType;
}

public class SalableAvatarsResponse : DefaultResponse
{
    public List<int> avatarIds;
}
