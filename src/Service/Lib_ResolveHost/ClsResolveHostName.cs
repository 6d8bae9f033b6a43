/*
 * Resolves a host name or address string to an IPv4 address string, giving up after a set wait.
 * ResolveHostName first tries to parse the input as a literal address, and otherwise starts an
 * asynchronous DNS lookup and waits on the event in a ResolveState. GetHostEntryCallback stores
 * the result and signals that event, or, if the caller has already timed out, closes and drops it.
 * The ResolveState object is the only link between the waiting caller and the callback: the caller
 * closes the event after a signalled wait, and the callback closes it after a timeout.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

namespace CALRIVEX.Lib.ResolveHost
{
    /// <summary>
    /// ホスト名をDNS解決しIPアドレスに変換するクラス。
    /// 解決が遅延した場合でもタイムアウト指定できる。
    /// ただし、タイムアウト発生後もDNS解決処理自体は継続する。
    /// IPv4だけ。
    /// </summary>
    public class ClsResolveHostName
    {
        /// <summary>
        /// Runs when the DNS lookup completes, usually on another thread; its async state is the
        /// same ResolveState the caller is waiting on.
        /// </summary>
        private void GetHostEntryCallback(IAsyncResult ar)
        {
            ResolveState rs = (ResolveState)ar.AsyncState;
            try
            {
                // While the caller is still waiting, IPs is stored before Set so the woken caller
                // can read it.
                if (rs.fTimeout == false)
                {
                    rs.IPs = Dns.EndGetHostEntry(ar);
                    // 結果取得
                    rs.FinishedEvent.Set();
                }
                else
                {
                    // タイムアウト後はイベントを破棄する
                    rs.FinishedEvent.Close();
                    rs.DeleteEvent();
                    rs = null;
                }
            }
            catch (Exception)
            {
                // When the lookup fails, a waiting caller is still signalled, so its wait ends
                // early instead of running to the timeout.
                try
                {
                    if (rs.fTimeout == false)
                    {
                        // 結果取得
                        rs.FinishedEvent.Set();
                    }
                    else
                    {
                        // タイムアウト後はイベントを破棄する
                        rs.FinishedEvent.Close();
                        rs.DeleteEvent();
                        rs = null;
                    }
                }
                catch (Exception)
                { 
                    // Errors from signalling or closing the event are swallowed, since nothing on
                    // this callback thread can report them.
                    return; 
                }
            }
        }

        /// <summary>
        /// ホスト解決
        /// </summary>
        /// <param name="hostName">ホスト名、IPアドレス文字列</param>
        /// <param name="timeoutMsec">タイムアウト[msec]</param>
        /// <param name="strIPA">IPアドレス文字列出力</param>
        /// <returns>成功：true、失敗：false</returns>
        public bool ResolveHostName(string hostName, int timeoutMsec, ref string strIPA)
        {
            if (string.IsNullOrEmpty(hostName))
            {
                return false;
            }

            // Every false return after this point leaves strIPA empty; a null or empty host name
            // returns before this and leaves it unchanged.
            strIPA = "";

            // IPアドレスだったらそれを返す
            try
            {
                strIPA = IPAddress.Parse(hostName).ToString();
                return true;
            }
            catch (Exception)
            { }

            ResolveState rs;
            try
            {
                rs = new ResolveState(hostName);
                rs.FinishedEvent.Reset();
                // ホスト名をIPアドレスに解決
                Dns.BeginGetHostEntry(rs.host, new AsyncCallback(GetHostEntryCallback), rs);

                // True means the callback signalled before timeoutMsec elapsed.
                if (rs.FinishedEvent.WaitOne(timeoutMsec, false))
                {
                    rs.FinishedEvent.Close();
                    rs.DeleteEvent();
                    // The first IPv4 entry in list order wins; a list with only IPv6 entries falls
                    // through to return false.
                    foreach (IPAddress addr in rs.IPs.AddressList)
                    {
                        if (addr.AddressFamily == AddressFamily.InterNetwork)
                        {
                            strIPA = addr.ToString();
                            rs = null;
                            return true;
                        }
                    }
                    rs = null;
                }
                else
                {
                    // Eventは「遅延コールバック」したときに、参照される。
                    rs.fTimeout = true;
                }
            }
            catch (Exception)
            {
                rs = null;
            }

            return false;
        }


        /// <summary>
        /// Calls to this method are left out unless DEBUG is defined.
        /// </summary>
        [Conditional("DEBUG")]
        private void DbgPrint(string strMes)
        {
            string d = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fffff");
            // 例
            // 2011/03/10 12:02:06.02781

            Debug.WriteLine(d + " " + strMes);
        }
    }
}
