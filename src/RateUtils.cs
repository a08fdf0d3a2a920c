/*
 * Holds fixed store addresses as constants; each static method hands one of them to
 * Application.OpenURL, which leaves it to the device to open the address.
 */
using System;
using UnityEngine;

[Serializable]
public class RateUtils
{
    public const string OtherGamesUrl = "https://play.google.com/store/apps/developer?id=SAMPLEGAMES";
    public const string RateUrl = "market://details?id=com.samplegames.three";
    public const string LuckyWheelUrl = "market://details?id=com.gardeto.luckywheel";
    public const string RoadFighterUrl = "market://details?id=com.samplegames.roadfighter";

    public const string RateUrlSS = "http://www.samsungapps.com/appquery/appDetail.as?appId=com.fenredor.three";

    public const string OtherGamesUrlSS =
        "http://www.samsungapps.com/appquery/sellerProductList.as?SellerID=YOUR_SELLER_ID";

    public const string RateUrlAmazon = "amzn://apps/android?p=com.fenredor.three";

    public static void Rate()
    {
        Application.OpenURL(RateUrl);
    }

    public static void RoadFighter()
    {
        Application.OpenURL(RoadFighterUrl);
    }

    public static void LuckyWheel()
    {
        Application.OpenURL(LuckyWheelUrl);
    }

    public static void OtherGames()
    {
        Application.OpenURL(OtherGamesUrl);
    }
}
