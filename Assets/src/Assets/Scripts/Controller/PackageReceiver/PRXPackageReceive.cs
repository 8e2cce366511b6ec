/*
 * Turns a proxy response string into a typed object chosen by the request path it carries.
 * GetPRXDataObject parses the JSON and requires the first key of the top-level object to be
 * "path". It matches that value first against exact paths in a switch, then against the query
 * fragments held in the static fields, in a fixed order. The first match hands the whole original
 * string to one of the typed parsers, each of which maps it onto PRXData of one content type. The
 * caller gets a plain object and must cast it to the PRXData type that belongs to the path.
 */
using UnityEngine;
using ValreTo.Controller;
using System;
using LitJson;
using System.Collections.Generic;

public class PRXPackageReceive
{
    private static Dictionary<string, int> kr;
    /// <summary>
    /// Fragments ending in a user-name parameter are matched with Contains against the raw path
    /// value, so whatever user name follows them does not affect the routing.
    /// </summary>
    private static string lsNapthe = "/services/ingame/fin.php?username=";
    private static string lsVp = "/cashoutv2/historyApi.php?act=listitems&type=1&username=";
    private static string lsTc = "/cashoutv2/historyApi.php?act=listitems&type=0&username=";
    private static string thongbao = "/services/announcement/index.php?function=get_list_announce&username=";
    private static string hopthu = "/services/announcement/index.php?function=get_list_announce&username=";
    private static string tangqua = "/apis/shopping/listitems?cid=";
    /// <summary>
    /// These three hold full addresses and are tested with Contains against the value after the
    /// host replacement, while the fragments above are tested against the raw value.
    /// </summary>
    private static string HuyDoiTC = "http://games.example/cashoutv2/historyApi.php?act=huy&type=0";
    private static string HuyDoiVP = "http://games.example/cashoutv2/historyApi.php?act=huy&type=1";
    private static string GetEvent = "http://games.example/services/event/services.php";
    public static object GetPRXDataObject(string content)
    {
        // A parse failure here is not caught, so malformed content throws out of this method
        // instead of returning null.
        JsonData packageReveice = JsonMapper.ToObject(content);
        // Routing needs at least one key in the top-level object; when ObjectList is null or empty
        // the method skips to the final return null.
        if (packageReveice != null && packageReveice.ObjectList != null && packageReveice.ObjectList.Count > 0)
        {
            // Only the first entry is checked, so the response must list "path" before any other
            // key; a path held in a later key is ignored.
            if (packageReveice.ObjectList[0].Key == "path")
            {
                string urlAPi = packageReveice.ObjectList[0].Value.ToString();
                // The host replacement affects only the switch and the Contains checks that use
                // url; the other fragment checks read the unchanged value from ObjectList.
                string url = urlAPi.Replace("localhost", "games.example");
                // Exact matches are tried before any substring check. The two top-list paths share
                // GetPRXDataTop, so both responses map to TopContent.
                switch (url)
                {
                    case "/apis/profile/game":
                        return GetPRXDataAchievement(content);
                    case "/apis/profile/assets":
                        return GetAsset(content);
                    case "http://games.example/cashoutv2/api.php":
                        return GetPRXDataDoithuong(content);
                    case "http://games.example/cashoutv2/historyApi.php":
                        return GetPRXDataLsDoithuong(content);
                    case "http://games.example/cashoutv2/api.php?act=listitems&type=1&id_cate=0":
                        return GetPRXDataVatpham(content);
                    case "http://games.example/cashoutv2/api.php?act=listitems&type=0&id_cate=0":
                        return GetPRXDataThecao(content);
                    case "http://games.example/services/ingame/top_cashout.php":
                        return GetPRXDataTop(content);
                    case "http://games.example/services/ingame/top_winner.php":
                        return GetPRXDataTop(content);
                    case "/apis/shopping/listcates":
                        return GetPRXListCateGif(content);


                }
                // Order matters when a value contains several fragments: item history is tested
                // first, then card history, then top-up history, then announcements. Example: a
                // history path followed by "?act=listitems&type=1&username=abc" is not equal to
                // the plain history case in the switch, so it reaches this check and goes to
                // GetPRXDataLsVatpham.
                if (packageReveice.ObjectList[0].Value.ToString().Contains(lsVp))
                {
                    return GetPRXDataLsVatpham(content);
                }
                if (packageReveice.ObjectList[0].Value.ToString().Contains(lsTc))
                {
                    return GetPRXDataLsThecao(content);
                }

                if (packageReveice.ObjectList[0].Value.ToString().Contains(lsNapthe))
                {
                    return GetPRXDataLsNapthe(content);
                }

                if (packageReveice.ObjectList[0].Value.ToString().Contains(hopthu))
                {
                    return GetPRXDataThongbao(content);
                }
                if (packageReveice.ObjectList[0].Value.ToString().Contains(thongbao))
                {
                    return GetPRXDataThongbao(content);
                }
                // Contains also matches the event address when a query string follows it.
                if (url.Contains(GetEvent))
                {
                    return GetPRXEvent(content);
                }
                //itemGIft
                if (packageReveice.ObjectList[0].Value.ToString().Contains(tangqua))
                {
                    // Gift item lists are recognized by the category-id fragment, whatever id
                    // follows it.
                    return GetPRXDataTangqua(content);
                }
                // Cancel requests are recognized by their full address including act and type, so
                // the type=1 and type=0 cancels map to HuyVPContent and HuyTCContent respectively.
                if (url.Contains(HuyDoiVP))
                {
                    return GetPRXDataHuyVP(content);
                }
                if (url.Contains(HuyDoiTC))
                {
                    return GetPRXDataHuyTC(content);
                }
            }
        }
        // Null covers an unrecognized path, a first key other than "path" and an empty object
        // alike, so callers cannot tell these cases apart.
        return null;
    }


    public static object GetPRXEvent(string content)
    {
        // Like the parsers below, this maps the whole response string, not just a content field;
        // the bare catch turns any mapping exception into a logged error and a null result.
        try
        {
            return JsonMapper.ToObject<PRXData<EventContent>>(content);
        }
        catch
        {
            Debug.LogError("tra ve null ");
        }
        return null;
    }

    public static PRXData<DoithuongContent> GetPRXDataDoithuong(string content)
    {
        try
        {
            return JsonMapper.ToObject<PRXData<DoithuongContent>>(content);
        }
        catch
        {
            Debug.LogError("tra ve null ");
        }
        return null;
    }

    public static PRXData<LsDoithuongContent> GetPRXDataLsDoithuong(string content)
    {
        try
        {
            return JsonMapper.ToObject<PRXData<LsDoithuongContent>>(content);
        }
        catch
        {
            Debug.LogError("tra ve null ");
        }
        return null;
    }

    public static PRXData<VatphamContent> GetPRXDataVatpham(string content)
    {
        try
        {
            return JsonMapper.ToObject<PRXData<VatphamContent>>(content);
        }
        catch
        {
            Debug.LogError("tra ve null ");
        }
        return null;
    }

    public static PRXData<ThecaoContent> GetPRXDataThecao(string content)
    {
        try
        {
            return JsonMapper.ToObject<PRXData<ThecaoContent>>(content);
        }
        catch
        {
            Debug.LogError("tra ve null ");
        }
        return null;
    }

    public static PRXData<LsVatphamContent> GetPRXDataLsVatpham(string content)
    {
        try
        {
            return JsonMapper.ToObject<PRXData<LsVatphamContent>>(content);
        }
        catch
        {
            Debug.LogError("tra ve null ");
        }
        return null;
    }

    public static PRXData<LsThecaoContent> GetPRXDataLsThecao(string content)
    {
        try
        {
            return JsonMapper.ToObject<PRXData<LsThecaoContent>>(content);
        }
        catch
        {
            Debug.LogError("tra ve null ");
        }
        return null;
    }

    public static PRXData<LsNaptheContent> GetPRXDataLsNapthe(string content)
    {
        try
        {
            return JsonMapper.ToObject<PRXData<LsNaptheContent>>(content);
        }
        catch
        {
            Debug.LogError("tra ve null ");
        }
        return null;
    }

    public static PRXData<TopContent> GetPRXDataTop(string content)
    {
        try
        {
            return JsonMapper.ToObject<PRXData<TopContent>>(content);
        }
        catch
        {
            Debug.LogError("tra ve null ");
        }
        return null;
    }

    public static PRXData<ThongbaoContent> GetPRXDataThongbao(string content)
    {
        try
        {
            return JsonMapper.ToObject<PRXData<ThongbaoContent>>(content);
        }
        catch
        {
            Debug.LogError("tra ve null ");
        }
        return null;
    }

    public static PRXData<ItemGiftContent> GetPRXDataTangqua(string content)
    {
        try
        {
            return JsonMapper.ToObject<PRXData<ItemGiftContent>>(content);
        }
        catch
        {
            Debug.LogError("tra ve null ");
        }
        return null;
    }

    /// <summary>
    /// Reached from the profile game path in GetPRXDataObject; the mapped content type is
    /// PRXDataContent.
    /// </summary>
    public static PRXData<PRXDataContent> GetPRXDataAchievement(string content)
    {
        try
        {
            return JsonMapper.ToObject<PRXData<PRXDataContent>>(content);
        }
        catch
        {
            Debug.LogError("tra ve null ");
        }
        return null;
    }

    public static PRXData<PRXGameAssetContent> GetAsset(string content)
    {
        // There is no try/catch here, so a mapping error propagates through GetPRXDataObject to
        // its caller instead of becoming null.
        return JsonMapper.ToObject<PRXData<PRXGameAssetContent>>(content);
    }

    public static PRXData<CateGifContent> GetPRXListCateGif(string content)
    {
        try
        {
            return JsonMapper.ToObject<PRXData<CateGifContent>>(content);
        }
        catch
        {
            Debug.LogError("tra ve null ");
        }
        return null;
    }

    public static PRXData<HuyVPContent> GetPRXDataHuyVP(string content)
    {
        try
        {
            return JsonMapper.ToObject<PRXData<HuyVPContent>>(content);
        }
        catch
        {
            Debug.LogError("tra ve null ");
        }
        return null;
    }

    public static PRXData<HuyTCContent> GetPRXDataHuyTC(string content)
    {
        try
        {
            return JsonMapper.ToObject<PRXData<HuyTCContent>>(content);
        }
        catch
        {
            Debug.LogError("tra ve null ");
        }
        return null;
    }
}
