/*
 * Strips a leading currency symbol from a price string, maps that symbol to a currency code, and
 * holds static build and store settings.
 */
using System;
using UnityEngine;

public static class AndroidUtils {
	
	public static string FormatPrice(string price) {
        string str = price;
        // Any first character outside '0' to '9' counts as a symbol: "$4.99" becomes "4.99", while
        // "4.99" is returned unchanged.
        char ch = price[0];
        if ((ch < '0') || (ch > '9')) 
        {
            str = str.Remove(0, 1);
        }
        return str;
    }

    public static string GetCurrencyCode(string price) {
        // Switches on the UTF-16 code of the first character: 36 is '$', 163 is '£' and 8364 is
        // '€'. Any other first character gives USD.
        switch (Convert.ToInt16(price[0])) {
            case 36:
                return "USD";

            case 163:
                return "GBP";

            case 8364:
                return "EUR";
        }
        return "USD";
     }
	
    public static bool useTestPurchases = false;
    public static bool useStigRecommends = false;
    public static bool includecalltoactioncode = false;
    public static string bundleName = "com.dravevia.tgssr_amazon";
    public static string bundleVersionNum = "1.0";
    public static int bundleVersionCode = 1;
    public static bool downloadText = true;
    public static bool isGameCircleReady = false;
    public static string licenseKey = "YOUR_LICENSE_KEY";
    public static bool isAmazonBuild = true;
}
