/*
 * Tests ResolveHostName against its contract: it returns true with the address in the ref string,
 * passes IP literals through, returns false on failure, and clears the string after a failed
 * lookup but not for null or empty input. Each test makes a new resolver, and some reuse one
 * instance across calls to check that earlier outcomes do not affect later ones.
 */
using Xunit;

namespace CALRIVEX.Lib.ResolveHost.Tests
{
    /// <summary>
    /// ClsResolveHostName.ResolveHostName()のテスト
    /// </summary>
    public class ClsResolveHostNameTests
    {
        /// <summary>
        /// hostsファイルにあるホスト名はIPv4アドレスに解決される
        /// </summary>
        [Fact]
        public void ResolvesLocalhostToIPv4()
        {
            string strIPA = null;
            // A 5000 ms timeout leaves room for the lookup, so the test expects the IPv4 loopback
            // address.
            bool result = new ClsResolveHostName().ResolveHostName("localhost", 5000, ref strIPA);

            Assert.True(result);
            Assert.Equal("127.0.0.1", strIPA);
        }

        /// <summary>
        /// IPアドレス文字列は解決せずにそのまま返す。
        /// タイムアウト0でも成功するので、DNS解決していないことがわかる。
        /// </summary>
        [Fact]
        public void ReturnsIPAddressStringWithoutLookup()
        {
            ClsResolveHostName resolver = new ClsResolveHostName();
            string strIPA = null;

            Assert.True(resolver.ResolveHostName("127.0.0.5", 0, ref strIPA));
            Assert.Equal("127.0.0.5", strIPA);

            Assert.True(resolver.ResolveHostName("::1", 0, ref strIPA));
            Assert.Equal("::1", strIPA);
        }

        /// <summary>
        /// 失敗時はfalse。空のホスト名ではstrIPAは変更しない。
        /// </summary>
        [Fact]
        public void FailsOnEmptyUnknownAndTooLongNames()
        {
            ClsResolveHostName resolver = new ClsResolveHostName();
            string strIPA = "unchanged";

            // Null and empty input return false before the string is touched, so the value set
            // above must remain.
            Assert.False(resolver.ResolveHostName(null, 5000, ref strIPA));
            Assert.Equal("unchanged", strIPA);
            Assert.False(resolver.ResolveHostName("", 5000, ref strIPA));
            Assert.Equal("unchanged", strIPA);

            // A name that does not resolve sets the string to "" rather than leaving it as it was,
            // unlike the empty-name cases.
            Assert.False(resolver.ResolveHostName("no-such-host.invalid", 5000, ref strIPA));
            Assert.Equal("", strIPA);

            // Reset so that the check below shows the over-long name cleared the string again.
            strIPA = "unchanged";
            Assert.False(resolver.ResolveHostName(new string('a', 256), 5000, ref strIPA));
            Assert.Equal("", strIPA);
        }

        /// <summary>
        /// タイムアウト内に応答がなければfalse。
        /// 遅延コールバックの後も次の解決は成功する。
        /// </summary>
        [Fact]
        public void TimesOutAndLateCallbackDoesNotBreakLaterCall()
        {
            ClsResolveHostName resolver = new ClsResolveHostName();
            string strIPA = null;
            bool timedOut = false;

            // タイムアウト0でもまれに間に合うので、タイムアウトするまで繰り返す
            for (int i = 0; i < 20 && timedOut == false; i++)
            {
                strIPA = null;
                // Any success stops the loop early, and strIPA is reset each pass so the later
                // check reflects only the call that timed out.
                timedOut = (resolver.ResolveHostName("localhost", 0, ref strIPA) == false);
            }

            Assert.True(timedOut);
            Assert.Equal("", strIPA);

            // The same instance that just timed out must still resolve, even if the abandoned
            // lookup finishes late.
            Assert.True(resolver.ResolveHostName("localhost", 5000, ref strIPA));
            Assert.Equal("127.0.0.1", strIPA);
        }
    }
}
