/*
 * Builds ANC packets whose Content is JSON produced by a serializer instead of a hand-built array.
 * Each static method fills an ANCSender with a function name and an ANCArgs object, serializes it
 * with LitJson.JsonMapper.ToJson, and passes the packet to NetworkModel.Instance.SendRequest. All
 * three requests use Type 100 and differ only in the function string and the argument fields they
 * set.
 */
using EvroZa.Anet;
using UnityEngine;
using System;

namespace PackageSender
{
    public class ANCPackageData : GPacket
    {
        /// <summary>
        /// Every instance carries Code ANC, so the static builders only set Type and Content.
        /// </summary>
        public ANCPackageData() {
            this.Code = "ANC";
        }

        public static void SendPackage_GetTopAnnounce(string userid) {
            ANCPackageData packageData = new ANCPackageData();
            packageData.Type = 100;
            ANCSender sender = new ANCSender();
            sender.function = "get_top_announce";
            ANCArgs args= new ANCArgs();
            args.userid = userid;
            sender.args = args;
            packageData.Content = LitJson.JsonMapper.ToJson(sender);
            NetworkModel.Instance.SendRequest(packageData);
        }
        /// <summary>
        /// With the defaults, the args hold start 0 and number 100 next to the user id.
        /// </summary>
        public static void SendPackage_GetListAnnounce(string userid, int start=0, int number=100)
        {
            ANCPackageData packageData = new ANCPackageData();
            packageData.Type = 100;
            ANCSender sender = new ANCSender();
            sender.function = "get_list_announce";
            ANCArgs args= new ANCArgs();
            args.userid = userid;
            args.start = start;
            args.number = number;
            sender.args = args;
            packageData.Content = LitJson.JsonMapper.ToJson(sender);
            NetworkModel.Instance.SendRequest(packageData);
        }
        public static void SendPackage_DetailAnnounce(string id)
        {
            ANCPackageData packageData = new ANCPackageData();
            packageData.Type = 100;
            ANCSender sender = new ANCSender();
            sender.function = "get_detail";
            ANCArgs args= new ANCArgs();
            args.id = id;
            sender.args = args;
            packageData.Content = LitJson.JsonMapper.ToJson(sender);
            NetworkModel.Instance.SendRequest(packageData);
        }
    }

    /// <summary>
    /// Serialized as the request body, with keys named function and args after these properties.
    /// </summary>
    public class ANCSender
    {
        public ANCSender() {}
        public string function { get; set;}
        public ANCArgs args { get; set;}

    }
}
