using System;
using System.Net.NetworkInformation;

// The device's hardware address, sent with the device config (UDT0).
public static class MacAddress
{
	// The first non-loopback interface's address as hex digits ("0A1B2C3D4E5F"), or "" when there is none.
	public static string GetMACAddress()
	{
		try
		{
			foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
			{
				if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
					continue;
				string mac = nic.GetPhysicalAddress().ToString();
				// An address made only of zeros counts as none: Trim('0') leaves an empty string.
				// If listing the interfaces throws NetworkInformationException, the result is "".
				if (mac.Trim('0').Length > 0)
					return mac;
			}
		}
		catch (NetworkInformationException)
		{
		}
		return string.Empty;
	}
}
