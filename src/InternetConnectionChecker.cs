using System;
using System.Net;
using System.Net.Sockets;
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

                Ping ping = new Ping(addresses[0].ToString());

                return ping.isDone;
            }
            catch (Exception exception)
            {
                return false;
            }
        }
    }
}
