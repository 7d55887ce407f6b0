// Stand-in for the publisher's platform SDK (Selrifen.SelrifenSDK): server list, sign-in, store
// prices, payment, analytics, share and support. Settings: SELRIFEN_SERVER_HOST (default
// localhost), SELRIFEN_SERVER_PORT (default 21717), SELRIFEN_ACCOUNT (default player1),
// SELRIFEN_PASSWORD (the account's password, for an account registered in the game). Payment
// answers unpaid. Answers reach the game as a native SDK's do, by name: on the next frame the live
// component of the named type gets the named method called.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Selrifen.SelrifenSDK
{
    public class SelrifenSDK
    {
        public static SelrifenSDK Instance { get; } = new SelrifenSDK();

        static string Setting(string name, string fallback)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? fallback : v;
        }

        static void Track(string name, params object[] values) => Debug.Log("[SelrifenSDK] " + name + " " + string.Join(", ", values));

        public void GetServerList()
        {
            var server = new ServerJsonObject
            {
                serverId = "1",
                serverName = "Local",
                ip = Setting("SELRIFEN_SERVER_HOST", "localhost"),
                port = Setting("SELRIFEN_SERVER_PORT", "21717"),
                status = "normal",
            };
            SDKCallbacks.Send("Title", "RefreshServersList", (object)new[] { server });
        }

        public void DoLogin() => SignIn(false);
        public void ShowSelrifenAccount() => SignIn(true);

        /// <summary>Signs in the account named by SELRIFEN_ACCOUNT and tells Title.LoginSuccess. The token is
        /// SELRIFEN_PASSWORD when set, else "selrifen:" + account, which the game server stand-in accepts as
        /// the platform's own sign-in.</summary>
        void SignIn(bool isSwitch)
        {
            string account = Setting("SELRIFEN_ACCOUNT", "player1");
            Debug.Log("[SelrifenSDK] signed in as " + account);
            var login = new SDKLoginObject
            {
                UserID = account,
                token = Setting("SELRIFEN_PASSWORD", "selrifen:" + account),
                PlatformID = "selrifen",
                PlatformParams = "selrifen",
                AndroidID = "",
                AdvertisingId = "",
                Country = RegionInfo.CurrentRegion.TwoLetterISORegionName,
                PhoneModel = Environment.MachineName,
                SystemVersion = Environment.OSVersion.VersionString,
            };
            SDKCallbacks.Send("Title", "LoginSuccess", login, isSwitch);
        }

        public void DoLogout() => Debug.Log("[SelrifenSDK] signed out");

        public void DoExitGame()
        {
            Debug.Log("[SelrifenSDK] exit game");
            Application.Quit();
        }

        /// <summary>The store stand-in never charges: nothing is delivered.</summary>
        public void DoPay(int payType, float price, string description, string productId, string productName, int roleLevel) =>
            Debug.Log("[SelrifenSDK] payment of " + price.ToString(CultureInfo.InvariantCulture) + " for " + productId + " (" + productName + ") not made: the store answers unpaid");

        /// <summary>
        /// Prices for the products the live PayShop lists: each PayItem's table price in US dollars,
        /// answered through PayShop.刷新商店价格.
        /// </summary>
        public void GetProductPrice() => SDKCallbacks.Later(() =>
        {
            MonoBehaviour shop = SDKCallbacks.Find("PayShop");
            if (shop == null) return;
            var products = new List<ProductJsonObject>();
            foreach (object item in (IEnumerable)SDKCallbacks.Member(shop, "payItemList"))
            {
                object config = SDKCallbacks.Member(item, "configCache");
                if (config == null) continue;
                decimal price = Convert.ToDecimal(SDKCallbacks.Member(config, "Price"), CultureInfo.InvariantCulture);
                products.Add(new ProductJsonObject
                {
                    productId = SDKCallbacks.Member(config, "Id").ToString(),
                    price = "$" + price.ToString("0.00", CultureInfo.InvariantCulture),
                    price_amount_micros = ((long)(price * 1000000m)).ToString(CultureInfo.InvariantCulture),
                    price_currency_code = "USD",
                });
            }
            SDKCallbacks.Call(shop, "刷新商店价格", (object)products.ToArray());
        });

        public void ShareImage(string platform, string key, string value) => Debug.Log("[SelrifenSDK] share to " + platform + ": " + key + " = " + value);
        public void ShowHelpShift() => Debug.Log("[SelrifenSDK] customer support view shown");

        public void PaySuccess(string revenue, string contentType, string contentId, string currency) => Track("PaySuccess", revenue, contentType, contentId, currency);
        public void EventCreatRole() => Track("EventCreatRole");
        public void EventLogin() => Track("EventLogin");
        public void EventLevelUp() => Track("EventLevelUp");
        public void EventServerInfo() => Track("EventServerInfo");
        public void OpenPayFace(string face) => Track("OpenPayFace", face);
        public void Complete_tutorial() => Track("Complete_tutorial");
        public void PVELevel(int level) => Track("PVELevel", level);
        public void Newbiespack() => Track("Newbiespack");
        public void Advancedpack() => Track("Advancedpack");
        public void GoGameMain(string account, string roleName, string gold, string time) => Track("GoGameMain", account, roleName, gold, time);
        public void LogMark(Enum type, string str) => Track("LogMark", type, str);
    }

    public class SDKLoginObject
    {
        public string UserID, token, PlatformID, PlatformParams, AndroidID, AdvertisingId, Country, PhoneModel, SystemVersion;
    }

    public class ServerJsonObject
    {
        public string serverId, serverName, ip, port, status;
    }

    public class ProductJsonObject
    {
        public string productId, price, price_amount_micros, price_currency_code;
    }

    /// <summary>Runs the SDK's answers on the next frame, from a hidden object kept across scenes.</summary>
    class SDKCallbacks : MonoBehaviour
    {
        static SDKCallbacks s_Runner;
        readonly Queue<Action> m_Pending = new Queue<Action>();

        internal static void Later(Action answer)
        {
            if (s_Runner == null)
            {
                var go = new GameObject("SelrifenSDK");
                DontDestroyOnLoad(go);
                s_Runner = go.AddComponent<SDKCallbacks>();
            }
            s_Runner.m_Pending.Enqueue(answer);
        }

        /// <summary>Calls component.method(args) on the next frame.</summary>
        internal static void Send(string component, string method, params object[] args) => Later(() =>
        {
            MonoBehaviour target = Find(component);
            if (target != null) Call(target, method, args);
        });

        internal static MonoBehaviour Find(string component)
        {
            MonoBehaviour target = FindObjectsOfType<MonoBehaviour>().FirstOrDefault(m => m.GetType().Name == component);
            if (target == null) Debug.LogWarning("[SelrifenSDK] no live " + component + " to answer");
            return target;
        }

        internal static void Call(MonoBehaviour target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);

        internal static object Member(object obj, string name)
        {
            Type t = obj.GetType();
            FieldInfo f = t.GetField(name);
            return f != null ? f.GetValue(obj) : t.GetProperty(name).GetValue(obj);
        }

        void Update()
        {
            while (m_Pending.Count > 0) m_Pending.Dequeue()();
        }
    }
}
