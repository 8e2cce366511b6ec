/*
 * Sends one request with packet code SVE, Type 3 and an empty JSON array as Content through
 * NetworkModel.Instance, keeping no state.
 */
using UnityEngine;
using ValreTo.Controller;
using EvroZa.Anet;
using EvroZa.Config;


public class SVEPackageSender : GPacket
{
    public SVEPackageSender()
    {
        Code = "SVE";
    }

    public static void GetLockNaptien()
    {
        SVEPackageSender packageData = new SVEPackageSender();
        packageData.Type = 3;
        packageData.Content = "[]";

        NetworkModel.Instance.SendRequest(packageData);
    }
}
