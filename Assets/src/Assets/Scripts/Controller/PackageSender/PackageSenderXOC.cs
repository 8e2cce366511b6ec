/*
 * Sends in-game actions for one table under the packet code XOC. Each method makes a new packet,
 * sets a Type number for the action and builds Content as a JSON array string. It then sends the
 * packet with NetworkModel.Instance.SendRequest. Every method except SendGetHistory puts the desk
 * id in quotes as the first element. Nothing is stored between calls, so callers pass the current
 * desk id each time.
 */
using UnityEngine;
using System;
using ValreTo.Controller;
using EvroZa.Config;
using EvroZa.Anet;

namespace PackageSender
{
    public class XOCPackageData : GPacket
    {
        public XOCPackageData()
        {
            Code = "XOC";
        }

        public static void SendPackage_DatTien(string deskId, string slotId, long money)
        {
            XOCPackageData packageData = new XOCPackageData();
            packageData.Type = 1;
            // Example: desk "5", slot "2" and money 1000 give ["5", "2",1000]; money goes out as a
            // bare number and the ids go inside quotes without escaping.
            packageData.Content = "[\"" + deskId + "\", \"" + slotId + "\"," + money + "]";
            NetworkModel.Instance.SendRequest(packageData);
        }

        public static void SendPackage_DsNguoiDungXem(string deskId)
        {
            XOCPackageData packageData = new XOCPackageData();
            packageData.Type = 2;
            packageData.Content = "[\"" + deskId + "\"]";
            NetworkModel.Instance.SendRequest(packageData);
        }

        public static void SendPackage_HuyCua(string deskId, string slotID)
        {
            XOCPackageData packageData = new XOCPackageData();
            packageData.Type = 3;
            // Sends the same desk and slot pair as SendPackage_DatTien but without an amount,
            // under Type 3.
            packageData.Content = "[\"" + deskId + "\", \"" + slotID + "\"]";
            NetworkModel.Instance.SendRequest(packageData);
        }

        public static void SendPackage_RequestDealer(string deskId)
        {
            XOCPackageData packageData = new XOCPackageData();
            packageData.Type = 4;
            packageData.Content = "[\"" + deskId + "\"]";
            NetworkModel.Instance.SendRequest(packageData);
        }

        public static void SendPackage_MasterReady(string deskId)
        {
            XOCPackageData packageData = new XOCPackageData();
            packageData.Type = 6;
            packageData.Content = "[\"" + deskId + "\"]";
            NetworkModel.Instance.SendRequest(packageData);
        }

        public static void SendPackage_GetHistory(string deskId)
        {
            XOCPackageData packageData = new XOCPackageData();
            // Types 7 and 11 both request history: this one is keyed by desk, while SendGetHistory
            // sends only a count.
            packageData.Type = 7;
            packageData.Content = "[\"" + deskId + "\"]";
            NetworkModel.Instance.SendRequest(packageData);
        }

        public static void SendPackage_GetOverMoneyDealer(string deskId)
        {
            XOCPackageData packageData = new XOCPackageData();
            packageData.Type = 8;
            packageData.Content = "[\"" + deskId + "\"]";
            NetworkModel.Instance.SendRequest(packageData);
        }

        public static void SendPackage_ResetBet(string deskId)
        {
            XOCPackageData packageData = new XOCPackageData();
            packageData.Type = 9;
            packageData.Content = "[\"" + deskId + "\"]";
            NetworkModel.Instance.SendRequest(packageData);
        }

        public static void SendGetHistory(int number)
        {
            XOCPackageData packageData = new XOCPackageData();
            packageData.Type = 11;
            // number is the only element, so 20 gives [20]; no desk id is sent.
            packageData.Content = "[" + number + "]";
            NetworkModel.Instance.SendRequest(packageData);
        }
    }
}
