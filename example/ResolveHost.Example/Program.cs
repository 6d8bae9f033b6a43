/*
 * Resolves the host named by the first argument with a timeout in milliseconds taken from the
 * second, printing the address string on success. Exit codes are 2 for bad usage, 1 for failure
 * and 0 for success.
 */
using System;

namespace CALRIVEX.Lib.ResolveHost.Example
{
    /// <summary>
    /// ResolveHostName()の使用例。
    /// 引数：ホスト名 タイムアウト[msec]
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: ResolveHost.Example <host> <timeoutMsec>");
                return 2;
            }

            string strIPA = "";
            ClsResolveHostName resolver = new ClsResolveHostName();
            // int.Parse throws on a non-numeric timeout, so such input ends the program with an
            // exception rather than exit code 1.
            if (resolver.ResolveHostName(args[0], int.Parse(args[1]), ref strIPA))
            {
                Console.WriteLine(strIPA);
                return 0;
            }

            Console.WriteLine("failed to resolve " + args[0]);
            return 1;
        }
    }
}
