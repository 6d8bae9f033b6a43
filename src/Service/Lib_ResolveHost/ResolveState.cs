/*
 * Holds the state shared by one ResolveHostName call and its DNS completion callback: the host
 * name, the lookup result, the timeout flag and the event used to hand off between them.
 */
using System.Net;
using System.Threading;


namespace CALRIVEX.Lib.ResolveHost
{
    /// <summary>
    /// ResolveHostName()の引数stateタイプ
    /// </summary>
    public class ResolveState
    {
        /// <summary>
        /// Created unsignalled in the constructor; after DeleteEvent, FinishedEvent returns null.
        /// </summary>
        ManualResetEvent _FinishedEvent;
        public ManualResetEvent FinishedEvent
        {
            get { return _FinishedEvent; }
        }

        /// <summary>
        /// ホスト
        /// </summary>
        private string hostName = null;
        public string host
        {
            get { return hostName; }
            set { hostName = value; }
        }

        /// <summary>
        /// IPアドレス。DNS解決結果もここに。
        /// </summary>
        private IPHostEntry resolvedIPs = null;
        public IPHostEntry IPs
        {
            get { return resolvedIPs; }
            set { resolvedIPs = value; }
        }

        /// <summary>
        /// タイムアウト発生時true
        /// </summary>
        public bool fTimeout { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="host"></param>
        public ResolveState(string host)
        {
            hostName = host;
            fTimeout = false;
            // A manual-reset event stays set once signalled, so a wait that begins after the
            // callback's Set still succeeds.
            _FinishedEvent = new ManualResetEvent(false);
        }

        /// <summary>
        /// Resetイベントnull化
        /// </summary>
        public void DeleteEvent()
        {
            // Callers close the event before calling this; setting the field to null only drops
            // the reference.
            _FinishedEvent = null;
        }


    }

}
