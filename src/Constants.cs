/*
 * Holds values shared across the game: the word separator characters, asset folder paths, a
 * preference key, store identifiers and links, message names, and tick conversion factors. Every
 * member is a constant or read-only, so nothing here changes at run time.
 */
using System;

// Статические константы
public static class Constants {
    private static readonly char[] _WordSplitChars = {'|'};

    public static char[] WordSplitChars {
        get {
            // Each read returns a new copy, so a caller that changes the returned array cannot
            // alter the shared separators.
            var res = new char[_WordSplitChars.Length];
            Array.Copy(_WordSplitChars, res, _WordSplitChars.Length);
            return res;
        }
    }

    // Базовые категории спрайтовых ассетов (рекомендуемый префикс папки - ui)
    public const string UiSpritesFolder = "ui/";
    /// <summary>
    /// The folder paths are joined at compile time, so UpgradeSpritesFolder is "ui/upgrades/".
    /// </summary>
    public const string UpgradeSpritesFolder = UiSpritesFolder + "upgrades/";
    public const string PurchaseSpritesFolder = UiSpritesFolder + "purchases/";
    public const string HintSpritesFolder = UiSpritesFolder + "hints/";
    public const string WheelSpritesFolder = UiSpritesFolder + "wheel_prizes/";
    public const string ResultSmilesFolder = UiSpritesFolder + "result_smiles/";
    public const string SoundsFolder = "sounds/";

    public const string PrefRated = "rated";

    // Идентификаторы приложения в GooglePlay и AppStore соответственно
    public const string AndroidAppId = "YOUR_ANDROID_APP_ID";
    public const string IosAppId = "YOUR_IOS_APP_ID";

    // Ссылка на приложение в GooglePlay
    public const string GooglePlayUrl = "https://play.google.com/store/apps/details?id=" + AndroidAppId;

    // Ссылка на приложение в AppStore
    public const string AppStoreUrl = "https://itunes.apple.com/app/megamind-guess-word/id" + IosAppId;

    /// <summary>
    /// Message names are plain strings, so a sender and a listener must use the same value.
    /// </summary>
    public const string BroadcastInventoryUpdated = "InventoryUpdated";

    // Обновлено состояние данных пользователя.
    public const string BroadcastDataUpdated = "DataUpdated";

    /// <summary>
    /// These factors use the System.DateTime and TimeSpan tick of 100 nanoseconds, which gives
    /// 10000 ticks per millisecond.
    /// </summary>
    public const long TicksPerMillisecond = 10000;
    public const long TicksPerSecond = TicksPerMillisecond * 1000;
    public const long TicksPerMinute = TicksPerSecond * 60;
    public const long TicksPerHour = TicksPerMinute * 60;
    /// <summary>
    /// TicksPerDay works out to 10000 × 1000 × 60 × 60 × 24 = 864,000,000,000, which fits in a
    /// long.
    /// </summary>
    public const long TicksPerDay = TicksPerHour * 24;

}
