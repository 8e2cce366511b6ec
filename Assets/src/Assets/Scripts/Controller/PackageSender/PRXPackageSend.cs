/*
 * Sends requests that the server forwards to web endpoints, all as packets with code PRX and Type
 * 88. Each method fills a PRXSenderData with a path and, for some endpoints, a PRXQueryData of
 * parameters. It serializes that with LitJson into the packet Content and sends it through
 * NetworkModel.Instance. The fixed paths written here equal cases that
 * PRXPackageReceive.GetPRXDataObject routes on, so a change to one needs the same change to the
 * other. Methods that take a path leave the address, including any query string, to the caller.
 */
using UnityEngine;
using EvroZa.Anet;
using EvroZa.Config;
using LitJson;
using ValreTo.Model;
using ValreTo.Controller;

/// <summary>
/// Parameter bag for the forwarded request. Every member is serialized, so unset strings go out as
/// null and the int members s and n as 0.
/// </summary>
public class PRXQueryData
{
    public string id { get; set; }
    public string username { get; set; }
    public string language { get; set; }
    public string cid { get; set; }
    public string cate_id { get; set; }
    public string start_date { get; set; }
    public string end_date { get; set; }
    public int s { get; set; }
    public int n { get; set; }
    public string user_id { get; set; }
    public string reg_id { get; set; }
    public string type { get; set; }
    public string dist_id { get; set; }
    public string v { get; set; }
}

/// <summary>
/// Top-level message: path names the endpoint and query carries its parameters, which stay null
/// when a method does not set them.
/// </summary>
public class PRXSenderData
{
    public string path { get; set; }
    public PRXQueryData query { get; set; }
}

/// <summary>
/// Adds the HTTP method name in protocol; header is not set by any method here.
/// </summary>
public class PRXSenderDataProtocol : PRXSenderData
{
    public string protocol { get; set; }
    public string header { get; set; }
}

public class PRXPackageSender : GPacket
{
    public PRXPackageSender()
    {
        Code = "PRX";
        // Type is the same for every proxy request, so these requests differ only in their
        // Content.
        Type = 88;
    }

    /// <summary>
    /// lấy danh sách thành tích
    /// </summary>
    public static void SendPackage_GetListAchievement(string userid)
    {
        PRXPackageSender packageData = new PRXPackageSender();
        PRXSenderData sen = new PRXSenderData();
        sen.path = "/apis/profile/game";
        sen.query = new PRXQueryData()
        {
            username = FormatStringtoJson.FormatStringJson(userid)
        };
        packageData.Content = JsonMapper.ToJson(sen);
        NetworkModel.Instance.SendRequest(packageData);
    }

    public static void SendPackage_GetAssets(string userId)
    {
        PRXPackageSender packageData = new PRXPackageSender();
        PRXSenderData sen = new PRXSenderData();
        sen.path = "/apis/profile/assets";
        sen.query = new PRXQueryData()
        {
            username = FormatStringtoJson.FormatStringJson(userId)
        };
        packageData.Content = JsonMapper.ToJson(sen);
        NetworkModel.Instance.SendRequest(packageData);
    }

    public static void SendPackage_GetDoithuong()
    {
        PRXPackageSender packageData = new PRXPackageSender();
        PRXSenderData sen = new PRXSenderData();
        sen.path = "http://games.example/cashoutv2/api.php";
        // Only language is set; this exact path is the one the receiver maps to
        // GetPRXDataDoithuong.
        sen.query = new PRXQueryData()
        {
            language = "vi"
        };
        packageData.Content = JsonMapper.ToJson(sen);
        NetworkModel.Instance.SendRequest(packageData);
    }

    public static void SendPackage_GetItemDoithuong(string path)
    {
        PRXPackageSender packageData = new PRXPackageSender();
        PRXSenderData sen = new PRXSenderData();
        sen.path = path;
        // The query type "0" here and "1" in the next method are the only difference between the
        // two. The receiver tells the responses apart by path, so the caller's path must carry the
        // matching type as well.
        sen.query = new PRXQueryData()
        {
            language = "vi",
            cate_id = "0",
            cid = "0",
            type = "0"
        };
        packageData.Content = JsonMapper.ToJson(sen);
        NetworkModel.Instance.SendRequest(packageData);
    }

    public static void SendPackage_GetItemDoithuongVatpham(string path)
    {
        PRXPackageSender packageData = new PRXPackageSender();
        PRXSenderData sen = new PRXSenderData();
        sen.path = path;
        sen.query = new PRXQueryData()
        {
            language = "vi",
            cate_id = "0",
            cid = "0",
            type = "1"
        };
        packageData.Content = JsonMapper.ToJson(sen);
        NetworkModel.Instance.SendRequest(packageData);
    }

    public static void SendPackage_GetItemLsDoithuong(string path)
    {
        PRXPackageSender packageData = new PRXPackageSender();
        // No query is set, so any parameters must already be in path; history paths ending in a
        // user name are matched by the receiver's Contains checks.
        PRXSenderData sen = new PRXSenderData();
        sen.path = path;
        packageData.Content = JsonMapper.ToJson(sen);
        NetworkModel.Instance.SendRequest(packageData);
    }

    public static void SendPackage_GetLSDoithuong()
    {
        PRXPackageSender packageData = new PRXPackageSender();
        PRXSenderData sen = new PRXSenderData();
        // Sent without a query string, so it equals the receiver's exact history case rather than
        // one of its fragment checks.
        sen.path = "http://games.example/cashoutv2/historyApi.php";
        packageData.Content = JsonMapper.ToJson(sen);
        NetworkModel.Instance.SendRequest(packageData);
    }

    public static void SendPackage_GetLSNapthe(string path)
    {
        PRXPackageSender packageData = new PRXPackageSender();
        PRXSenderData sen = new PRXSenderData();
        sen.path = path;
        packageData.Content = JsonMapper.ToJson(sen);
        NetworkModel.Instance.SendRequest(packageData);
    }

    public static void SendPackage_GetTopDoithuong()
    {
        PRXPackageSender packageData = new PRXPackageSender();
        PRXSenderData sen = new PRXSenderData();
        // Both top lists, this one and the winner list below, are parsed by the same GetPRXDataTop
        // on the receiving side.
        sen.path = "http://games.example/services/ingame/top_cashout.php";
        packageData.Content = JsonMapper.ToJson(sen);
        NetworkModel.Instance.SendRequest(packageData);
    }

    public static void SendPackage_GetTopThanglon()
    {
        PRXPackageSender packageData = new PRXPackageSender();
        PRXSenderData sen = new PRXSenderData();
        sen.path = "http://games.example/services/ingame/top_winner.php";
        packageData.Content = JsonMapper.ToJson(sen);
        NetworkModel.Instance.SendRequest(packageData);
    }

    public static void SendPackage_GetThongbao(string path)
    {
        PRXPackageSender packageData = new PRXPackageSender();
        PRXSenderData sen = new PRXSenderData();
        sen.path = path;
        packageData.Content = JsonMapper.ToJson(sen);
        NetworkModel.Instance.SendRequest(packageData);
    }
    public static void SendPackageHuyThe(string path)
    {
        PRXPackageSender packageData = new PRXPackageSender();
        PRXSenderData sen = new PRXSenderData();
        sen.path = path;
        packageData.Content = JsonMapper.ToJson(sen);
        NetworkModel.Instance.SendRequest(packageData);
    }

    public static void SendPackage_GetGif()
    {
        PRXPackageSender packageData = new PRXPackageSender();
        PRXSenderData sen = new PRXSenderData();
        sen.path = "/apis/shopping/listcates";
        packageData.Content = JsonMapper.ToJson(sen);
        NetworkModel.Instance.SendRequest(packageData);
    }

    public static void SendPackage_GetItemTangqua(string path)
    {
        PRXPackageSender packageData = new PRXPackageSender();
        PRXSenderData sen = new PRXSenderData();
        sen.path = path;
        packageData.Content = JsonMapper.ToJson(sen);
        NetworkModel.Instance.SendRequest(packageData);
    }

    public static void SendPackage_GetEvent(string path)
    {
        PRXPackageSender packageData = new PRXPackageSender();
        PRXSenderData sen = new PRXSenderData();
        sen.path = path;
        packageData.Content = JsonMapper.ToJson(sen);
        NetworkModel.Instance.SendRequest(packageData);
    }


    public static void SendPackage_DeleteMessage(string path, string id)
    {
        PRXPackageSender packageData = new PRXPackageSender();
        PRXSenderData sen = new PRXSenderData();
        sen.path = path;
        // This query identifies the user by UserInfo.userId and UserInfo.markId and marks the
        // client as "android" with v "1". dist_id comes from the configured channel.
        sen.query = new PRXQueryData()
        {
            username = UserInfo.userId,
            user_id = UserInfo.markId,
            id = id,
            type = "android",
            dist_id = Settings.configVersion.chanel,
            v = "1",
        };
        packageData.Content = JsonMapper.ToJson(sen);
        NetworkModel.Instance.SendRequest(packageData);
    }

    /// <summary>
    /// The caller supplies the query object, which is serialized as given; protocol names the HTTP
    /// method, such as "POST" from SendPackage_RegisterId.
    /// </summary>
    public static void SendPackage_RequestByProxy(string path, PRXQueryData json, string protocol)
    {
        PRXPackageSender packageData = new PRXPackageSender();
        PRXSenderDataProtocol prxData = new PRXSenderDataProtocol();
        prxData.path = path;
        prxData.query = json;
        prxData.protocol = protocol;

        packageData.Content = JsonMapper.ToJson(prxData);
        NetworkModel.Instance.SendRequest(packageData);
    }

    public static void SendPackage_RegisterId(string regId)
    {
        PRXQueryData data = new PRXQueryData()
        {
            username = UserInfo.userId,
            user_id = UserInfo.markId,
            reg_id = regId,
            type = "android",
            dist_id = Settings.configVersion.chanel,
            v = "1"
        };
        // Sends regId with the same user and client fields as SendPackage_DeleteMessage, as a POST
        // through the proxy to a fixed address.
        SendPackage_RequestByProxy("http://203.0.113.10/cmsv2/gcm_server_php/register.php", data, "POST");
    }

}
