/*
 * Sends one request with packet code THM, Type 4 and an empty JSON array as Content, taking no
 * arguments and keeping no state.
 */
using UnityEngine;
using ValreTo.Controller;
using EvroZa.Anet;
using EvroZa.Config;

public class THMPackageSender : GPacket
{
    public THMPackageSender()
    {
        Code = "THM";
    }

    public static void GetUploadAvatarUrl()
    {
        THMPackageSender packageData = new THMPackageSender();
        packageData.Type = 4;
        packageData.Content = "[]";

        NetworkModel.Instance.SendRequest(packageData);
    }
}
