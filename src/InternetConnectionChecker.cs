using System;
using System.Net;
using System.Net.NetworkInformation;
using UnityEngine;

public static class InternetConnectionChecker
{
    public static bool IsConnected
    {
        get
        {
            // Any failure in lookup or in building the ping is reported as not connected rather
            // than thrown.
            try
            {
                Dns.GetHostEntry("google.com");
                IPAddress[] addresses = Dns.GetHostAddresses("google.com");

                Ping ping = new Ping();

                return ping.Send(addresses[0], 1000).Status == IPStatus.Success;
            }
            catch (Exception exception)
            {
                return false;
            }
        }
    }
}
