using System;
using System.IO;

namespace IndexDllExample
{
    /// <summary>
    /// IndexDllExample SAVE TARGET LOG: builds the super users' indexes under SAVE in a second
    /// AppDomain, copies them to TARGET and prints LOG.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: IndexDllExample SAVE TARGET LOG");
                return 2;
            }
            AppDomain domain = AppDomain.CreateDomain("IndexDll", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                IndexDll.IndexDll indexer = (IndexDll.IndexDll)domain.CreateInstanceAndUnwrap("IndexDll", "IndexDll.IndexDll");
                indexer.createIndex(args[0], args[1], args[2]);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
            Console.Write(File.ReadAllText(args[2]));
            return 0;
        }
    }
}
