/*
 * Sends two requests under packet code TSA. Unlike the other senders, their Content is a JSON
 * object built by string concatenation rather than an array.
 */
using UnityEngine;
using ValreTo.Controller;
using EvroZa.Anet;
using EvroZa.Config;


public class TSAPackagerSender : GPacket
{
    public TSAPackagerSender()
    {
        Code = "TSA";
    }

    public static void SendDoithuong(long money, string id)
    {
        TSAPackagerSender packageData = new TSAPackagerSender();
        packageData.Type = 1;
        // Example: money 500 and id "7" give {"money": 500,"item_id": "7"}.
        packageData.Content = "{\"money\": " + money + ",\"item_id\": \"" + id + "\"}";
        NetworkModel.Instance.SendRequest(packageData);
    }

    public static void SendTangqua(int id, string url, string url_large, long price, string user)
    {
        TSAPackagerSender packageData = new TSAPackagerSender();
        packageData.Type = 0;
        // Type 0. The recipient goes into a one-element "to" array; id and price are bare numbers,
        // while the strings sit in quotes without escaping.
        packageData.Content = "{\"item_id\": " + id + ",\"url\": \"" + url + "\",\"url_large\": \"" + url_large + "\",\"price\":  " + price + ",\"to\": [\"" + user + "\"]}";
        NetworkModel.Instance.SendRequest(packageData);
    }
}
