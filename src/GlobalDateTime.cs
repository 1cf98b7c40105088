using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

public static class GlobalDateTime
{
    private static int milisecondInASecond = 1000;

    private static DateTime onlineDateTimeOnStartUp;
    private static float gameSecondsOnStartUp = -1f;

    /// <summary>
    /// The first call asks a time server and saves the game seconds. Later calls add the elapsed game seconds
    /// without asking the time server again.
    /// </summary>
    public static DateTime GetOnlineDateTime()
    {
        // -1 marks the not-yet-asked state; after the first call the time server is never asked
        // again in this session.
        if (gameSecondsOnStartUp == -1f)
        {
            onlineDateTimeOnStartUp = SecondsToDataTime(NtpTime());
            gameSecondsOnStartUp = Time.realtimeSinceStartup;
        }
        // Elapsed time comes from realtimeSinceStartup, so later device clock changes do not move
        // the result.
        return onlineDateTimeOnStartUp.AddSeconds(Time.realtimeSinceStartup - gameSecondsOnStartUp);
       
    }

    public static DateTime GetOfflineDateTime()
    {
        return DateTime.UtcNow;
    }
    public static DateTime GetLocalDateTime()
    {
        return DateTime.Now;
    }
 
    /// <summary>
    /// Gets the time by request an NTP server
    /// </summary>
    private static double NtpTime()
    {
        double time = 0;

        try
        {
            var ntpData = new byte[48];
            // 0x1B is the first byte of the 48-byte NTP request.
            ntpData[0] = 0x1B; // Set protocol version 
            var addresses = Dns.GetHostEntry("pool.ntp.org").AddressList;
            // Port 123 is the NTP port; only the first DNS address is tried.
            var ipEndPoint = new IPEndPoint(addresses[0], 123);
            // Closed by the using block also when a send or receive throws.
            using (var socket = new Socket(AddressFamily.InterNetwork,
            SocketType.Dgram, ProtocolType.Udp))
            {
                socket.Connect(ipEndPoint);

                //Stops code hang if NTP is blocked 
                socket.ReceiveTimeout = 1000;

                socket.Send(ntpData);
                socket.Receive(ntpData);
            }

            // Bytes 40-43 hold the big-endian whole seconds since 1 Jan 1900; bytes 44-47 the
            // fraction of a second in units of 2^-32.
            ulong intPart = (ulong)ntpData[40] << 24 
                            | (ulong)ntpData[41] << 16 
                            | (ulong)ntpData[42] << 8 
                            | (ulong)ntpData[43];

            ulong fractPart = (ulong)ntpData[44] << 24 
                              | (ulong)ntpData[45] << 16 
                              | (ulong)ntpData[46] << 8 
                              | (ulong)ntpData[47];

            // E.g. a fraction of 0x80000000 adds 500 ms.
            var milliseconds = intPart * 1000 + fractPart * 1000 / 0x100000000L;
            time = (double)milliseconds/ milisecondInASecond;
            // **UTC** time
        }
        catch(Exception e)
        {
            Debug.Log ("Could not get NTP time");
            Debug.Log(e);
            // On any failure the device UTC clock is used, counted from the same 1900 epoch so the
            // caller can't tell the two apart.
            time = LocalTimeUtc();
        }
 
        return time;
    }

    private static double LocalTimeUtc()
    {
        TimeSpan t = DateTime.UtcNow - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        return t.TotalSeconds;
    }
 
    private static DateTime SecondsToDataTime(double seconds)
    {
        // The 1900 base is created with Kind unspecified, so the result does not carry a UTC kind
        // even though the value is UTC.
        return new DateTime(1900, 1, 1, 0, 0, 0).AddSeconds(seconds);
    }
}
