/*
 * Sends device details under packet code UDT, Type 0, as a JSON array string that includes the MAC
 * address returned by MacAddress.GetMACAddress.
 */
using UnityEngine;
using ValreTo.Controller;
using EvroZa.Anet;
using EvroZa.Config;


public class UDTPackageSender : GPacket
{
    public UDTPackageSender()
    {
        Code = "UDT";
    }

    // gửi lên thông tin Thiết bị
    public static void SendConfigDevice()
    {
        UDTPackageSender packageData = new UDTPackageSender();
        packageData.Type = 0;
        string macAdd = MacAddress.GetMACAddress();
        // Values come from Settings.configVersion, and only the device name goes through
        // FormatStringJson; the array ends with the fixed "vn".
        packageData.Content = "[\""+ Settings.configVersion.version  + "\",\"" + Settings.configVersion.platform + "\", \"" + FormatStringtoJson.FormatStringJson(Settings.configVersion.deviceName) + "\"," + "\"" + Settings.configVersion.chanel + "\",\"" + macAdd + "\",\"vn\"]";
        NetworkModel.Instance.SendRequest(packageData);
    }

    // gửi lên thông tin Thiết bị
    public static void SendConfigDevice(string version, string platform, string deviceName, string channel, string utmMedium)
    {
        UDTPackageSender packageData = new UDTPackageSender();
        packageData.Type = 0;
        string macAdd = MacAddress.GetMACAddress();
        // Unlike the overload above, deviceName is sent as given, the MAC address gets a "UDT_"
        // prefix and utmMedium is a seventh element after "vn".
        packageData.Content = "[\"" + version + "\",\"" + platform + "\", \"" + deviceName + "\"," + "\"" + channel + "\",\"UDT_" + macAdd + "\",\"vn\",\"" + utmMedium + "\"]";
        NetworkModel.Instance.SendRequest(packageData);
    }
}
