using UnityEngine;

/// <summary>
/// Links received from the backend, kept so they survive a failed properties read.
/// </summary>
public static class PrefsKeysBackend
{
  public static string iosMoreGamesLink = "iosMoreGamesLink";
  public static string androidMoreGamesLink = "androidMoreGamesLink";

  public static string getIOSMoreGamesLink(string defaultValue)
  {
    return SimpleCrypt.GetString(iosMoreGamesLink, defaultValue);
  }

  public static void setIOSMoreGamesLink(string value)
  {
    SimpleCrypt.SetString(iosMoreGamesLink, value);
  }

  public static string getAndroidMoreGamesLink(string defaultValue)
  {
    return SimpleCrypt.GetString(androidMoreGamesLink, defaultValue);
  }

  public static void setAndroidMoreGamesLink(string value)
  {
    SimpleCrypt.SetString(androidMoreGamesLink, value);
  }
}
