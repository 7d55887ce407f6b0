/*
 * Loads the client config tables. Load walks a fixed list of table names in order, and
 * LoadAssetComplete builds each file path and picks the matching static container by lower-cased
 * name. It reads the file through DataFileLoader and hands the buffer to that container's
 * ReadBuff. The containers are static fields, so all code reading tables shares them, independent
 * of the singleton instance. Names in the list with no matching case are skipped without reading
 * any file.
 */
using System;
using System.Collections.Generic;
public class SrcFactory : Singleton<SrcFactory>
{
    private static Dictionary<string, int> kx;

    /// <summary>
    /// Each container is created once when the type initializes and is never replaced. Calling Load
    /// again therefore reads into the same objects, whose lists are not cleared.
    /// </summary>
    public static T_activeContainer t_activeContainer = new T_activeContainer();

    public static T_arenaRankContainer t_arenaRankContainer = new T_arenaRankContainer();

    public static T_cardpieceContainer t_cardpieceContainer = new T_cardpieceContainer();

    public static T_cardshopContainer t_cardshopContainer = new T_cardshopContainer();

    public static T_cardshowContainer t_cardshowContainer = new T_cardshowContainer();

    public static T_expContainer t_expContainer = new T_expContainer();

    public static T_functionContainer t_functionContainer = new T_functionContainer();

    public static T_gemStoreContainer t_gemStoreContainer = new T_gemStoreContainer();

    public static T_giftsContainer t_giftsContainer = new T_giftsContainer();

    public static T_headContainer t_headContainer = new T_headContainer();

    public static T_integralContainer t_integralContainer = new T_integralContainer();

    public static T_libraryContainer t_libraryContainer = new T_libraryContainer();

    public static T_lotterContainer t_lotterContainer = new T_lotterContainer();

    public static T_lvgiftContainer t_lvgiftContainer = new T_lvgiftContainer();

    public static T_mallContainer t_mallContainer = new T_mallContainer();

    public static T_nameContainer t_nameContainer = new T_nameContainer();

    public static T_refreshContainer t_refreshContainer = new T_refreshContainer();

    public static T_signinContainer t_signinContainer = new T_signinContainer();

    public static T_specialcardContainer t_specialcardContainer = new T_specialcardContainer();

    public static T_taskContainer t_taskContainer = new T_taskContainer();

    public static T_taskrewardContainer t_taskrewardContainer = new T_taskrewardContainer();

    public static T_toolsbufContainer t_toolsbufContainer = new T_toolsbufContainer();

    public static T_storeDiscountNumContainer t_storeDiscountNumContainer = new T_storeDiscountNumContainer();

    public static T_storeDiscountRateContainer t_storeDiscountRateContainer = new T_storeDiscountRateContainer();

    public static T_storeRefreshTimeContainer t_storeRefreshTimeContainer = new T_storeRefreshTimeContainer();

    public static T_gemStorechangeContainer t_gemStorechangeContainer = new T_gemStorechangeContainer();

    public static T_flagContainer t_flagContainer = new T_flagContainer();

    /// <summary>
    /// Table names in load order; each is joined to the path and suffix given to Load.
    /// t_serverConfig, t_sensitiveWords, t_battle and t_pve have no case in LoadAssetComplete, so
    /// no file is read for them.
    /// </summary>
    private List<string> loadFileName = new List<string>();
    /// <summary>
    /// Only fills the name list; no file is read until Load or LoadAssetComplete is called.
    /// </summary>
    public SrcFactory() {

        loadFileName.Add("t_active");
        loadFileName.Add("t_arenaRank");
        loadFileName.Add("t_cardpiece");
        loadFileName.Add("t_cardshop");
        loadFileName.Add("t_cardshow");
        loadFileName.Add("t_exp");
        loadFileName.Add("t_function");
        loadFileName.Add("t_gemStore");
        loadFileName.Add("t_gifts");
        loadFileName.Add("t_head");
        loadFileName.Add("t_integral");
        loadFileName.Add("t_library");
        loadFileName.Add("t_lotter");
        loadFileName.Add("t_lvgift");
        loadFileName.Add("t_mall");
        loadFileName.Add("t_name");
        loadFileName.Add("t_refresh");
        loadFileName.Add("t_signin");
        loadFileName.Add("t_specialcard");
        loadFileName.Add("t_task");
        loadFileName.Add("t_taskreward");
        loadFileName.Add("t_toolsbuf");
        loadFileName.Add("t_serverConfig");
        loadFileName.Add("t_sensitiveWords");
        loadFileName.Add("t_battle");
        loadFileName.Add("t_pve");
        loadFileName.Add("t_storeDiscountNum");
        loadFileName.Add("t_storeDiscountRate");
        loadFileName.Add("t_storeRefreshTime");
        loadFileName.Add("t_gemStorechange");

        loadFileName.Add("t_flag");
    }

    /// <summary>
    /// path is used as a prefix with no separator added, and suffix defaults to empty; both apply
    /// to every table name.
    /// </summary>
    public void Load(string path, string suffix="") {
        
        // Tables load one after another in list order, synchronously on the calling thread.
        for (int i = 0; i < loadFileName.Count ; i++)
        {
            LoadAssetComplete(path, loadFileName[i],suffix);
        }
    }

    /// <summary>
    /// Can be called for a single table; assName is lower-cased only for matching, while fileName
    /// keeps its original casing.
    /// </summary>
    public void LoadAssetComplete(string path,string assName,string suffix) {
        // For example, path "/config/", assName "t_exp" and suffix ".bytes" give
        // "/config/t_exp.bytes". DataFileLoader then appends this to persistentDataPath or
        // streamingAssetsPath.
        string fileName = path+assName + suffix;
        // Case labels are all lower case to match the ToLower result; a name with no label, such
        // as "t_pve", falls out of the switch with nothing loaded.
        switch (assName.ToLower())
        {
            case "t_active":
                // DataFileLoader.Load returns null when reading fails, and in every case that
                // value goes straight to ReadBuff.
                t_activeContainer.ReadBuff(DataFileLoader.Instance.Load(fileName));
                break;
   
            // "t_arenaRank" from the list becomes "t_arenarank" here, so the lower-case label is
            // what matches.
            case "t_arenarank":
                t_arenaRankContainer.ReadBuff(DataFileLoader.Instance.Load(fileName));
                break;
   
            case "t_cardpiece":
                t_cardpieceContainer.ReadBuff(DataFileLoader.Instance.Load(fileName));
                break;
   
            case "t_cardshop":
                t_cardshopContainer.ReadBuff(DataFileLoader.Instance.Load(fileName));
                break;
   
            case "t_cardshow":
                t_cardshowContainer.ReadBuff(DataFileLoader.Instance.Load(fileName));
                break;
   
            case "t_exp":
                t_expContainer.ReadBuff(DataFileLoader.Instance.Load(fileName));
                break;
   
            case "t_function":
                t_functionContainer.ReadBuff(DataFileLoader.Instance.Load(fileName));
                break;
   
            // "t_gemStore" and "t_gemStorechange" lower-case to the distinct labels "t_gemstore"
            // and "t_gemstorechange", so each fills its own container.
            case "t_gemstore":
                t_gemStoreContainer.ReadBuff(DataFileLoader.Instance.Load(fileName));
                break;
   
            case "t_gifts":
                t_giftsContainer.ReadBuff(DataFileLoader.Instance.Load(fileName));
                break;
   
            case "t_head":
                t_headContainer.ReadBuff(DataFileLoader.Instance.Load(fileName));
                break;
   
            case "t_integral":
                t_integralContainer.ReadBuff(DataFileLoader.Instance.Load(fileName));
                break;
   
            case "t_library":
                t_libraryContainer.ReadBuff(DataFileLoader.Instance.Load(fileName));
                break;
   
            case "t_lotter":
                t_lotterContainer.ReadBuff(DataFileLoader.Instance.Load(fileName));
                break;
   
            case "t_lvgift":
                t_lvgiftContainer.ReadBuff(DataFileLoader.Instance.Load(fileName));
                break;
   
            case "t_mall":
                t_mallContainer.ReadBuff(DataFileLoader.Instance.Load(fileName));
                break;
   
            case "t_name":
                t_nameContainer.ReadBuff(DataFileLoader.Instance.Load(fileName));
                break;
   
            case "t_refresh":
                t_refreshContainer.ReadBuff(DataFileLoader.Instance.Load(fileName));
                break;
   
            case "t_signin":
                t_signinContainer.ReadBuff(DataFileLoader.Instance.Load(fileName));
                break;
   
            case "t_specialcard":
                t_specialcardContainer.ReadBuff(DataFileLoader.Instance.Load(fileName));
                break;
   
            case "t_task":
                t_taskContainer.ReadBuff(DataFileLoader.Instance.Load(fileName));
                break;
   
            case "t_taskreward":
                t_taskrewardContainer.ReadBuff(DataFileLoader.Instance.Load(fileName));
                break;
   
            case "t_toolsbuf":
                t_toolsbufContainer.ReadBuff(DataFileLoader.Instance.Load(fileName));
                break;
   
            // The three store tables also rely on lower-casing: "t_storeDiscountNum" matches
            // "t_storediscountnum".
            case "t_storediscountnum":
                t_storeDiscountNumContainer.ReadBuff(DataFileLoader.Instance.Load(fileName));
                break;
   
            case "t_storediscountrate":
                t_storeDiscountRateContainer.ReadBuff(DataFileLoader.Instance.Load(fileName));
                break;
   
            case "t_storerefreshtime":
                t_storeRefreshTimeContainer.ReadBuff(DataFileLoader.Instance.Load(fileName));
                break;
   
            case "t_gemstorechange":
                t_gemStorechangeContainer.ReadBuff(DataFileLoader.Instance.Load(fileName));
                break;
   
            // t_flag is the last name added in the constructor, so Load fills its container after
            // all the others.
            case "t_flag":
                t_flagContainer.ReadBuff(DataFileLoader.Instance.Load(fileName));
                break;
        }
    }



}
