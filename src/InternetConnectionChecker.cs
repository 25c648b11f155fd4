/*
 * Resolves a fixed host name, pings its first address and blocks the calling thread for up to 1000
 * ms waiting for the reply; any exception, such as a failed lookup or an empty address list, gives
 * false.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

public static class InternetConnectionChecker
{
    public static bool IsConnected
    {
        get
        {
            try
            {
                Dns.GetHostEntry("google.com");
                IPAddress[] addresses = Dns.GetHostAddresses("google.com");

                Ping ping = new Ping(addresses[0].ToString());

                return SpinWait.SpinUntil(() => ping.isDone, 1000);
            }
            catch (Exception exception)
            {
                return false;
            }
        }
    }
}
