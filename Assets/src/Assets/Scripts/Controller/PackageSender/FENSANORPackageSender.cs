/*
 * Builds and sends table requests for the XOCDIA game under the packet code FENSANOR. Each static
 * method creates a new packet and sets a numeric Type for the action. It writes the arguments into
 * Content as a JSON array string by concatenation and hands the packet to
 * NetworkModel.Instance.SendRequest. No state is kept between calls.
 */
using UnityEngine;
using ValreTo.Controller;
using EvroZa.Anet;
using EvroZa.Config;


public class FENSANORPackageSender : GPacket
{
    public FENSANORPackageSender()
    {
        Code = "FENSANOR";
    }

    public static void GetListDesk()
    {
        FENSANORPackageSender packageData = new FENSANORPackageSender();
        packageData.Type = 1;
        // Type 1 requests the table list; the two nulls fill argument slots this request leaves
        // empty.
        packageData.Content = "[\"XOCDIA\",null,null]";
        NetworkModel.Instance.SendRequest(packageData);
    }

    public static void JoinToDesk(string deskId, int pos)
    {
        FENSANORPackageSender packageData = new FENSANORPackageSender();
        packageData.Type = 2;
        // Example: deskId "12" and pos 3 give ["XOCDIA",null,null,"12",3,0]; deskId is placed
        // between quotes without escaping.
        packageData.Content = "[\"XOCDIA\",null,null,\"" + deskId + "\"," + pos + ",0]";
        NetworkModel.Instance.SendRequest(packageData);
    }

    public static void JoinToDeskPlay()
    {
        FENSANORPackageSender packageData = new FENSANORPackageSender();
        packageData.Type = 2;
        int position = -1;
        // Uses the same Type 2 as JoinToDesk but with a null desk id and position -1, giving
        // ["XOCDIA",null,null,null,-1,0].
        packageData.Content = "[\"XOCDIA\",null,null,null," + position + ",0]";
        NetworkModel.Instance.SendRequest(packageData);
    }

    public static void GetReady(int state)
    {
        FENSANORPackageSender packageData = new FENSANORPackageSender();
        packageData.Type = 3;
        // state is the only array element, so 1 gives [1].
        packageData.Content = "[" + state + "]";

        NetworkModel.Instance.SendRequest(packageData);
    }

    public static void StartGame()
    {
        FENSANORPackageSender packageData = new FENSANORPackageSender();
        packageData.Type = 4;
        packageData.Content = "[]";
        NetworkModel.Instance.SendRequest(packageData);
    }

    public static void SendPackageViewRoom(Desk desk)
    {
        FENSANORPackageSender packageData = new FENSANORPackageSender();
        packageData.Type = 5;
        // Only the DeskId of the Desk object is sent; a null desk throws before any request goes
        // out.
        packageData.Content = "[\"" + desk.DeskId + "\"]";
        NetworkModel.Instance.SendRequest(packageData);
    }

    public static void GoOut(string deskId)
    {
        FENSANORPackageSender packageData = new FENSANORPackageSender();
        packageData.Type = 6;
        packageData.Content = "[\"" + deskId + "\"]";
        NetworkModel.Instance.SendRequest(packageData);
    }

    public static void StandUp()
    {
        FENSANORPackageSender packageData = new FENSANORPackageSender();
        packageData.Type = 7;
        packageData.Content = "[]";
        NetworkModel.Instance.SendRequest(packageData);
    }

    public static void SendPackageViewLockedRoom(string deskId)
    {
        FENSANORPackageSender packageData = new FENSANORPackageSender();
        // The one-element body is the same as in SendPackageViewRoom and GoOut, so only Type 9
        // sets this request apart.
        packageData.Type = 9;
        packageData.Content = "[\"" + deskId + "\"]"; ;
        NetworkModel.Instance.SendRequest(packageData);
    }
}
