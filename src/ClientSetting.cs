/*
 * Mutable static fields keep one shared copy per process, so any code can read or overwrite them
 * without creating an instance.
 */
using UnityEngine;

public class ClientSetting
{
	public static FistNet.LanguageEnum Language = FistNet.LanguageEnum.Language_EN;
	/// <summary>
	/// These string fields start as null until some code assigns them.
	/// </summary>
	public static string Account;
	public static int ServerId = 0;
	public static string ServerName;
	public static string AndroidId;
	public static string PlatformType;
	public static string SystemVersion;
	public static string PhoneModel;
    public static string Country;
    public static string PlatformID;
    public static string AdvertisingId;
}
