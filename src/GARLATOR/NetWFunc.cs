using System;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace GARLATOR
{
    /// <summary>
    /// Network facts about this machine for the installation report.
    /// </summary>
    class NetWFunc
    {
        public static string GetLocalMachineName()
        {
            return Dns.GetHostName();
        }

        /// <summary>The first IPv4 address of this machine, or "" when it has none.</summary>
        public static string GetLocalIPAdress()
        {
            try
            {
                foreach (IPAddress ip in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
                    if (ip.AddressFamily == AddressFamily.InterNetwork) return ip.ToString();
            }
            catch (Exception ex)
            {
                ExceptionEx.Log("(NetWFunc.GetLocalIPAdress) " + StringExt.BR(1) + ex.Message, false, true);
            }
            return "";
        }

        /// <summary>The address the Internet sees, as checkip.dyndns.org reports it; "" when it can't be reached.</summary>
        public static string GetOutsideIPAdress()
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    string strPage = client.DownloadString("http://checkip.dyndns.org/");
                    Match m = Regex.Match(strPage, @"Current IP Address:\s*([0-9a-fA-F.:]+)");
                    if (m.Success) return m.Groups[1].Value;
                }
            }
            catch (Exception ex)
            {
                ExceptionEx.Log("(NetWFunc.GetOutsideIPAdress) " + StringExt.BR(1) + ex.Message, false, true);
            }
            return "";
        }
    }
}
